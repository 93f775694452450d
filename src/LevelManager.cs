/*
 * Builds the current level at scene start and times its intro. StartLevel activates the level
 * object for GameConstants.activeLevel, turns pausing off and hides GamePlayManager's timer, then
 * schedules fadeForAll and startGame with Invoke. startGame always fires 2 s after the fade
 * begins, so play starts while the screen is fading back in from black. It acts only through the
 * gpm reference and static GameConstants fields.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GamePlayManager gpm;

    public GameObject[] levels,startingPositions;
    void Awake()
    {
       
    }
    void Start()
    {
        StartLevel();
    }
    /// <summary>
    /// Level n uses levels[n - 1], and only level 1 also moves the player car to a spawn point.
    /// Levels 2 and 7 wait 11 s before fading and 13 s before play, the others 5 s and 7 s. An
    /// activeLevel outside 1 to 10 activates and schedules nothing, so the timer stays hidden and
    /// pausing stays off.
    /// </summary>
    public void StartLevel()
    {
        Debug.Log("Loaded Level = " + GameConstants.activeLevel);
        GameConstants.pauseCheck = false;
        gpm.timeObj.SetActive(false);
        switch (GameConstants.activeLevel)
        {
            case 1:
                levels[0].SetActive(true);
                gpm.playerCar.transform.position = startingPositions[0].transform.position;
                gpm.playerCar.transform.rotation = startingPositions[0].transform.rotation;
                Invoke("fadeForAll", 5f);
                Invoke("startGame", 7f);
                break;
            case 2:
                levels[1].SetActive(true);
                Invoke("fadeForAll", 11f);
                Invoke("startGame", 13f);
                break;
            case 3:
                levels[2].SetActive(true);
                Invoke("fadeForAll", 5f);
                Invoke("startGame", 7f);
                break;
            case 4:
                levels[3].SetActive(true);
                Invoke("fadeForAll", 5f);
                Invoke("startGame", 7f);
                break;
            case 5:
                levels[4].SetActive(true);
                Invoke("fadeForAll", 5f);
                Invoke("startGame", 7f);
                break;
            case 6:
                levels[5].SetActive(true);
                Invoke("fadeForAll", 5f);
                Invoke("startGame", 7f);
                break;
            case 7:
                levels[6].SetActive(true);
                Invoke("fadeForAll", 11f);
                Invoke("startGame", 13f);
                break;
            case 8:
                levels[7].SetActive(true);
                Invoke("fadeForAll", 5f);
                Invoke("startGame", 7f);
                break;
            case 9:
                levels[8].SetActive(true);
                Invoke("fadeForAll", 5f);
                Invoke("startGame", 7f);
                break;
            case 10:
                levels[9].SetActive(true);
                Invoke("fadeForAll", 5f);
                Invoke("startGame", 7f);
                break;

        }
    }
    public void fadeForAll()
    {
        gpm.startFade();
    }
    public void shrinkDialog()
    {
        // objDialog needs an Animator component; the "hide" bool is set on it.
        gpm.objDialog.GetComponent<Animator>().SetBool("hide", true);
    }
    public void startGame()
    {
        // Play begins after the fade: the timer runs and Escape can pause.
        gpm.timeObj.SetActive(true);
        GameConstants.pauseCheck = true;
        switch(GameConstants.activeLevel)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
        }
    }
}
