/*
 * Drives the level selection screen: it shows which levels are unlocked, turns a level button
 * press into GameConstants.activeLevel, and loads the car or helicopter selection scene for that
 * level. Unlock progress lives in the "totallevelsno" PlayerPrefs key, which GamePlayManager
 * raises on completion and watchVideo raises by one here, while "levelno" stores the last chosen
 * level. unlockLevels must run again after the count changes, since lock images are only hidden
 * when it runs. The OnRewardedVideo methods reveal the unlock button or log the outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;

public class LevelSelectionController : MonoBehaviour
{
    int arrowCounter;
    public GameObject levelPanel1;
    public GameObject loading;
    /// <summary>
    /// lockImg[i] covers level i + 1.
    /// </summary>
    public GameObject[] lockImg;
    int levelCounter;
    GameObject[] hvr;

    /// <summary>
    /// Needs at least eight entries, because unlockBox indexes 0 to 7.
    /// </summary>
    public GameObject[] levelImage;
    public GameObject unlockVideo;
    public GameObject levelLocked;
    public AudioSource audioSourceComponent;
    void Awake()
    {
    }
    void Start()
    {
        GameAnalytics.NewDesignEvent("Level Selection Screen");
        unlockLevels();
    }

    /// <summary>
    /// A stored 0 means no progress yet, so level 1 is unlocked and the count written as 1.
    /// Otherwise the first totallevelsno locks are hidden, capped at the array length, so a count
    /// of 15 with ten locks hides all ten. Locks are never shown again here.
    /// </summary>
    public void unlockLevels()
    {
        Debug.Log("totallevelno: "+ PlayerPrefs.GetInt("totallevelsno"));
        if (PlayerPrefs.GetInt("totallevelsno") == 0)
        {
            PlayerPrefs.SetInt("totallevelsno", 1);
            lockImg[0].SetActive(false);
        }
        else
        {
            for (int i = 0; i < PlayerPrefs.GetInt("totallevelsno") && i < lockImg.Length; i++)
            {
                lockImg[i].SetActive(false);
            }
        }
    }
    void Update()
    {
    }

    public void select_Level()
    {
        audioSourceComponent.Play();
        // A missing "levelno" reads as 0 and is set to 1.
        if (PlayerPrefs.GetInt("levelno") == 0)
        {
            PlayerPrefs.SetInt("levelno", 1);
        }

        loading.SetActive(true);
        // Levels 2, 4, 7, 9 and 10 go to HeliSelection and 1, 3, 5, 6 and 8 to CarSelection; any
        // other value leaves only the loading overlay up.
        switch (GameConstants.activeLevel)
        {
            default:
                break;
            case 1:
                SceneManager.LoadScene("CarSelection");
                break;
            case 2:
                SceneManager.LoadScene("HeliSelection");
                break;
            case 3:
                SceneManager.LoadScene("CarSelection");
                break;
            case 4:
                SceneManager.LoadScene("HeliSelection");
                break;
            case 5:
                SceneManager.LoadScene("CarSelection");
                break;
            case 6:
                SceneManager.LoadScene("CarSelection");
                break;
            case 7:
                SceneManager.LoadScene("HeliSelection");
                break;
            case 8:
                SceneManager.LoadScene("CarSelection");
                break;
            case 9:
                SceneManager.LoadScene("HeliSelection");
                break;
            case 10:
                SceneManager.LoadScene("HeliSelection");
                break;
        }
    }

    public void Back()
    {
        audioSourceComponent.Play();
        SceneManager.LoadScene("MainMenu");
    }
    /// <summary>
    /// The button's GameObject name must be its level number in digits, since int.Parse throws
    /// otherwise. Its first child's Image is switched on whether or not the level is open. A level
    /// opens when its number is at most totallevelsno: with 3 unlocked, button "3" loads and button
    /// "4" shows levelLocked.
    /// </summary>
    public void levelNoClick(GameObject levelNo)
    {
        audioSourceComponent.Play();
        levelNo.transform.GetChild(0).gameObject.GetComponent<Image>().enabled = true;
        int temp = int.Parse(levelNo.name);
        Debug.Log("temp: " + temp + " totallevelsno: " + PlayerPrefs.GetInt("totallevelsno"));
        if (temp <= PlayerPrefs.GetInt("totallevelsno"))
        {
            PlayerPrefs.SetInt("levelno", temp);
            Debug.Log("level Loaded is" + PlayerPrefs.GetInt("levelno"));
            GameConstants.activeLevel = temp;
            select_Level();
        }
        else
        {
            levelLocked.SetActive(true);
        }
    }
    
    /// <summary>
    /// Shows only levelImage[n - 1] for n from 1 to 8; 9 and 10 hide all eight, and any other n
    /// shows the first.
    /// </summary>
    public void unlockBox(int n)
    {
        switch (n)
        {
            case 1:
                levelImage[0].SetActive(true);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(false);
                break;
            case 2:
                levelImage[0].SetActive(false);
                levelImage[1].SetActive(true);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(false);
                break;
            case 3:
                levelImage[0].SetActive(false);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(true);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(false);
                break;
            case 4:
                levelImage[0].SetActive(false);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(true);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(false);
                break;
            case 5:
                levelImage[0].SetActive(false);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(true);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(false);
                break;
            case 6:
                levelImage[0].SetActive(false);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(true);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(false);
                break;
            case 7:
                levelImage[0].SetActive(false);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(true);
                levelImage[7].SetActive(false);
                break;
            case 8:
                levelImage[0].SetActive(false);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(true);
                break;
            case 9:
                levelImage[0].SetActive(false);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(false);
                break;
            case 10:
                levelImage[0].SetActive(false);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(false);
                break;
            default:
                levelImage[0].SetActive(true);
                levelImage[1].SetActive(false);
                levelImage[2].SetActive(false);
                levelImage[3].SetActive(false);
                levelImage[4].SetActive(false);
                levelImage[5].SetActive(false);
                levelImage[6].SetActive(false);
                levelImage[7].SetActive(false);
                break;
        }
    }
    public void OK()
    {
        audioSourceComponent.Play();
        levelLocked.SetActive(false);
    }
    /// <summary>
    /// Unlocks one more level: a stored count of 3 becomes 4, and unlockLevels then hides
    /// lockImg[3].
    /// </summary>
    public void watchVideo()
    {
        audioSourceComponent.Play();
        int temp = PlayerPrefs.GetInt("totallevelsno");
        temp = temp + 1;
        PlayerPrefs.SetInt("totallevelsno", temp);

        unlockLevels();
        Debug.Log("OnRewardedVideoComplete");
    }
    public void setActiveLevel(int val)
    {
        GameConstants.activeLevel = val;
    }
    public void selectLevel()
    {
        // Loads the "GamePlay 1" scene directly, without going through the car or helicopter
        // selection scenes.
        SceneManager.LoadScene("GamePlay 1");
    }

    /// <summary>
    /// Moves "levelno" on by one and raises "totallevelsno" to match only when levelno had reached
    /// it: levelno 5 with a total of 5 gives both 6, while levelno 2 with 5 gives levelno 3 and
    /// keeps 5. Unlike GamePlayManager.checkNextLevel, it leaves activeLevel alone.
    /// </summary>
    public void checkNextLevel()
    {
        int temp = PlayerPrefs.GetInt("levelno");

        if (PlayerPrefs.GetInt("levelno") >= PlayerPrefs.GetInt("totallevelsno"))
        {
            temp = temp + 1;
            PlayerPrefs.SetInt("levelno", temp);
            PlayerPrefs.SetInt("totallevelsno", temp);
        }
        else
        {

            temp = temp + 1;
            PlayerPrefs.SetInt("levelno", temp);
        }

    }


    public void OnRewardedVideoLoaded()
    {
        Debug.Log("OnRewardedVideoLoaded");
        // Reveals the unlockVideo button once a rewarded video has loaded.
        unlockVideo.SetActive(true);
    }
    public void OnRewardedVideoFailedToShow()
    {
        Debug.Log("OnRewardedVideoFailedToShow");
    }
    public void OnRewardedVideoComplete()
    {
    }
    public void OnRewardedVideoFailure()
    {
        Debug.Log("OnRewardedVideoFailure");
    }
}
