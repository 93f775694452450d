/*
 * Runs one gameplay scene's flow around the level: pausing, the timed camera fade, the complete,
 * fail, skip and rate panels, rewarded and interstitial ad calls, and the scene changes out of
 * gameplay. LevelManager calls startFade and toggles timeObj, LevelTime calls showLevelFailPanel
 * when time runs out, and levelComplete or levelFail end a run. Progress is shared through static
 * GameConstants fields and PlayerPrefs: activeLevel is the level being played and "totallevelsno"
 * is the count of unlocked levels. Both end-of-run panels freeze time with Time.timeScale = 0, so
 * each scene-loading method sets it back to 1 first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;
public class GamePlayManager : MonoBehaviour
{
	public GameObject playerCar, carCam, car_controls, carArrow, main_UI, pausePanel, levelFailPanel, levelCompletePanel, rateUsPanel, skipPanel;
    public LevelManager lm;
    public Text timeText;
    public AudioSource btnSource;
    public AudioSource fireSound;
    public GameObject objDialog;
    public Text dialogText;
    public GameObject rewardedVideo;
    private bool oneTimeCheck;
    public AudioSource gpSound;
    public GameObject nextBtn;

    public AudioListener listener;

    public Text rewardedVidText;
    public GameObject closeSkipBtn;

    /// <summary>
    /// Timer display object; LevelManager hides it while a level's intro plays and shows it again
    /// in startGame.
    /// </summary>
    public GameObject timeObj;
    private void Awake()
    {
        // Cleared on each scene load, so showRewardedVideo only shows the text until something
        // sets the flag true again in this scene.
        GameConstants.rewardVideoCheck = false;
    }

    // Use this for initialization
    void Start()
    {
        // Static state outlives scene loads, so the objective, siren and completion flags from the
        // previous run are cleared here and time is unfrozen.
        GameConstants.firstObjectiveCleared = false;
        GameConstants.secondObjectiveCleared = false;
        GameConstants.isSirenOn = false;
        GameConstants.oneTimeCheck = false;
        GameConstants.isGameCompleted = false;
        Time.timeScale = 1;
        ConsoliAds.Instance.LoadRewarded(1);
        // Level 10 is the last level LevelManager builds, so the next button is hidden there.
        if (GameConstants.activeLevel == 10)
        {
            nextBtn.SetActive(false);
        }
        // Offers start only if a rewarded video is ready at this moment; offerButtonEnable then
        // fires after 3 s and every 15 s after that.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
        {
            InvokeRepeating("offerButtonEnable", 3, 15f);
        }
        ConsoliAds.Instance.LoadRewarded(1);
    }
    private void Update()
    {
        // pauseCheck is true only between LevelManager.startGame and the next end-of-run panel, so
        // Escape cannot pause during the intro or over a result panel.
        if (Input.GetKeyDown(KeyCode.Escape) && GameConstants.pauseCheck)
        {
            showPausePanel(true);
        }
    }
    /// <summary>
    /// Fades the camera overlay to opaque over 1.5 s, then removeFade fades it back over another
    /// 1.5 s, so the screen is black at 1.5 s and clear again at 3 s.
    /// </summary>
    public void startFade()
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", 1.5f));
        Invoke("removeFade", 1.5f);
    }
    public void removeFade()
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 0.0f, "time", 1.5f));
    }
    public void showRewardedVideo()
    {
        // With the flag off only the text object appears; after a show the flag is cleared, so one
        // permission plays one video.
        if (GameConstants.rewardVideoCheck)
        {
            ConsoliAds.Instance.ShowRewardedVideo(1);
            rewardedVidText.gameObject.SetActive(false);
            GameConstants.rewardVideoCheck = false;
        }
        else
        {
            rewardedVidText.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// A watched video counts the level as passed: activeLevel and unlock progress advance as on
    /// completion, then level selection loads.
    /// </summary>
    public void onRewardedVideoComplete()
    {
        checkNextLevel();
        gotoNextLevel();
    }
    /// <summary>
    /// Backs out of the skip offer to the fail panel it replaced.
    /// </summary>
    public void closeSkipPanel()
    {
        btnSource.Play();
        skipPanel.SetActive(false);
        rewardedVidText.gameObject.SetActive(false);
        levelFailPanel.SetActive(true);
    }
    public void showskipPanel(bool val)
    {
        // Hiding the fail panel still freezes time and disables pause, because showLevelFailPanel
        // sets both in either branch.
        showLevelFailPanel(false);
        // With skipAll stored as 1 the level is passed at once and level selection loads, without
        // the panel being shown.
        if (PlayerPrefs.GetInt(GameConstants.skipAll) == 1)
        {
            checkNextLevel();
            gotoNextLevel();
            return;
        }
        if (val)
        {
            skipPanel.SetActive(true);
        }
        else
        {
            skipPanel.SetActive(false);
        }
    }
    public void showLevelCompletePanel(bool val)
    {
        // isGameCompleted tells restart that checkNextLevel has already advanced activeLevel; time
        // is frozen at the end in either branch.
        GameConstants.isGameCompleted = true;
        GameConstants.pauseCheck = false;
        if (val)
        {
            levelCompletePanel.SetActive(true);
            checkNextLevel();
            gpSound.Stop();
            showRateUspanel();
            // Adds 100 to the stored currency, reading a missing key as 0, and saves at once.
            PlayerPrefs.SetInt(GameConstants.currency, PlayerPrefs.GetInt(GameConstants.currency, 0)+100);
            PlayerPrefs.Save();
        }
        else
        {
            levelCompletePanel.SetActive(false);
        }
        Time.timeScale = 0;
    }
    public void showLevelFailPanel(bool val)
    {
        GameConstants.pauseCheck = false;
        if (val)
        {
            levelFailPanel.SetActive(true);
            gpSound.Stop();
            PlayerPrefs.Save();
        }
        else
        {
            levelFailPanel.SetActive(false);
        }
        Time.timeScale = 0;
    }
    public void showPausePanel(bool check)
    {
        btnSource.Play();
        if (check)
        {
            Time.timeScale = 0;
            pausePanel.SetActive(true);
        }
        else
        {
            Time.timeScale = 1;
            pausePanel.SetActive(false);
        }
    }
    public void gotoMainMenu()
    {
        btnSource.Play();
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }
    public void rateUs()
    {
        btnSource.Play();
        Time.timeScale = 1;
        Application.OpenURL(GameConstants.RateUsLink);
        rateUsPanel.SetActive(false);
    }
    public void closeRateUsPanel()
    {
        btnSource.Play();
        Time.timeScale = 1;
        rateUsPanel.SetActive(false);
    }
    public void restart()
    {
        btnSource.Play();
        Time.timeScale = 1;
        // A completed run has already moved activeLevel on in checkNextLevel; finishing level 3
        // leaves it at 4, so it drops back to 3 and the same level replays.
        if (GameConstants.isGameCompleted)
        {
            GameConstants.activeLevel -= 1;
        }
        SceneManager.LoadScene("GamePlay");
    }
    public void gotoMainMenuWithAd()
    {
        btnSource.Play();
        Time.timeScale = 1;
        // Clears the static revive flag on CarController_Mobile so the next run begins without it.
        CarController_Mobile.isRevived = false;
        SceneManager.LoadScene("MainMenu");
        ConsoliAds.Instance.ShowInterstitial(1);
    }
    public void restartWithAd()
    {
        btnSource.Play();
        Time.timeScale = 1;
        CarController_Mobile.isRevived = false;
        ConsoliAds.Instance.ShowInterstitial(1);
        SceneManager.LoadScene("GamePlay");
    }
    public void restartWithAd2()
    {
        btnSource.Play();
        Time.timeScale = 1;
        CarController_Mobile.isRevived = false;
        ConsoliAds.Instance.ShowInterstitial(1);
        SceneManager.LoadScene("Tutorial");
    }
    /// <summary>
    /// Does not start the next level itself; the player picks it on the level selection screen.
    /// </summary>
    public void gotoNextLevel()
    {
        btnSource.Play();
        Time.timeScale = 1;
        SceneManager.LoadScene("LevelSelection");
    }
    /// <summary>
    /// Always advances activeLevel by one, but the saved unlock count only grows when the finished
    /// level was the highest unlocked: activeLevel 3 with 3 saved gives 4 and 4, while activeLevel
    /// 2 with 3 saved gives activeLevel 3 and keeps 3.
    /// </summary>
    public void checkNextLevel()
    {
        if (GameConstants.activeLevel >= PlayerPrefs.GetInt("totallevelsno"))
            {
            Debug.Log("checkNextLevel true Before: " + PlayerPrefs.GetInt("totallevelsno", 0));
            GameConstants.activeLevel = GameConstants.activeLevel + 1;
            PlayerPrefs.SetInt("totallevelsno", GameConstants.activeLevel);
            PlayerPrefs.Save();
            Debug.Log("checkNextLevel true After: " + PlayerPrefs.GetInt("totallevelsno", 0));
            }
            else
            {
                Debug.Log("checkNextLevel false");

            GameConstants.activeLevel = GameConstants.activeLevel + 1;
            }
    }
    /// <summary>
    /// Skipped for good once "rateUs" is stored as 1. Otherwise the shared counter rises per
    /// completed level and the panel appears when it reaches 3, then restarts at 1, so from 1 it
    /// shows on every third completion.
    /// </summary>
    public void showRateUspanel()
    {
        if (PlayerPrefs.GetInt("rateUs", 0) != 1)
        {
            if (GameConstants.rateUsCount == 3)
            {
                rateUsPanel.SetActive(true);
                GameConstants.rateUsCount = 1;
            }
            else
            {
                GameConstants.rateUsCount += 1;
            }
        }
    }
    /// <summary>
    /// Every SKU, the default case included, stores skipAll = 1, which makes showskipPanel pass
    /// failed levels straight away.
    /// </summary>
    public void PurchaseSuccessfullEvent(string categoryName, string skuId, float value)
    {

        switch (skuId)
        {
           case "android.test.purchased":
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                break;
            case "ralmedex.ras.skiplevels":
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                break;
            default:
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                break;
        }
        
    }
    public void levelComplete()
    {
        showLevelCompletePanel(true);
    }
    public void levelFail()
    {
        // Unlike a timeout through LevelTime, which calls showLevelFailPanel directly, this path
        // also hides main_UI.
        main_UI.SetActive(false);
        showLevelFailPanel(true);
    }
}
