/*
 * Counts a level's time limit down on a UI Text and fails the level once it reaches zero.
 * setLevelTime picks the limit from GameConstants.activeLevel at Start, and Update subtracts frame
 * time while timerEnabled is true. The first frame at or below zero calls
 * GamePlayManager.showLevelFailPanel, whose timeScale of 0 also halts the countdown because
 * deltaTime then reads 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTime : MonoBehaviour
{
    public float levelTime;
    float minutes, seconds, hours;
    Text textMesh;
    public GamePlayManager gpm;
    float miliseconds;
    /// <summary>
    /// Ensures the fail panel is requested only once when time runs out.
    /// </summary>
    private bool oneTimeCheck;
    public bool timerEnabled = true;

    // Use this for initialization
    void Start()
    {
        textMesh = gameObject.GetComponent<Text>();
        setLevelTime();
    }

    // Update is called once per frame
    void Update()
    {
        if (timerEnabled)
        {
            miliseconds = Time.time;
            levelTime -= Time.deltaTime;
            if (levelTime <= 0 && !oneTimeCheck)
            {
                gpm.showLevelFailPanel(true);
                oneTimeCheck = true;
            }
            // minutes and hours hold the whole remaining time in those units, not clock parts, and
            // each is printed only when above 1. For 185.4 s, minutes is 3.09 and seconds 5.4, so
            // the text is "3:05" with seconds padded to two digits; for 45 s, minutes is 0.75 and
            // the text is just "45".
            calculateTimeValues();
            string timerText = string.Empty;
            if (hours > 1)
            {
                timerText = timerText + (int)hours + ":";
            }
            if (minutes > 1)
            {
                timerText = timerText + (int)minutes + ":";
            }
            timerText += ((int)seconds).ToString(minutes > 1 ? "00" : "0");
            textMesh.text = timerText;
        }
    }

    void calculateTimeValues()
    {
        minutes = levelTime / 60;
        hours = minutes / 60;
        seconds = levelTime % 60;
    }
    /// <summary>
    /// Levels 1, 2 and 9 get 180 s, levels 3 to 8 and 10 get 240 s, level 0 gets 2000 s and any
    /// other level 600 s; the limit is also stored in whole seconds under the "Time" key.
    /// </summary>
    void setLevelTime()
    {
        switch(GameConstants.activeLevel)
        {
            case 0:
                levelTime = 2000f;
                break;
            case 1:
                levelTime = 180;
                break;
            case 2:
                levelTime = 180;
                break;
            case 3:
                levelTime = 240;
                break;
            case 4:
                levelTime = 240;
                break;
            case 5:
                levelTime = 240;
                break;
            case 6:
                levelTime = 240;
                break;
            case 7:
                levelTime = 240;
                break;
            case 8:
                levelTime = 240;
                break;
            case 9:
                levelTime = 180;
                break;
            case 10:
                levelTime = 240;
                break;
            default:
                levelTime = 600;
                break;
        }
        PlayerPrefs.SetInt("Time", (int)levelTime);
    }
}
