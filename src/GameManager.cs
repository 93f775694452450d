/*
 * Drives one run's score, UI and end-of-run flow, and other scripts reach it through the static
 * instance set in Awake. Drift score, corner count and coins build up during play. GameOver stops
 * the chase camera, shows the result window, saves bests and currency to PlayerPrefs and offers a
 * rewarded video to double the coins. That video's completion returns as the "DoubleCoins" event,
 * which this object listens for while enabled. Pause, offer and rate panels freeze play by setting
 * Time.timeScale to 0, and each scene-changing button sets it back to 1 first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public static GameManager instance;

    [Header("UI")]
    public GameObject revivePanel;
    public GameObject doubleCoinsButton;
    public Text driftScoreText;
    public Text cornersPassedText;
    public Text countDownText;
    public GameObject gameWindow;

    public GameObject gameOverWindow;
    public Text highscoreText;
    public Text distanceScoreText;
    public Text coinScoreText;
    public GameObject main_UI;
    public GameObject newBestText;

    public GameObject rewardTextPos;
    public GameObject rewardText;
    public Text coinText;

    public GameObject noVideoDialog;

    public GameObject pausePanel;
    public GameObject rateUsPanel;
    public GameObject helpText;
    public GameObject freRun;
    public Slider freeRunSlider;

    public ChaseCamera cam;

    public AudioSource btnSource;
	public AudioSource carSource;
	public AudioSource explosionSource;
    public AudioSource driftSource;
    public AudioSource coinPickUp;

    public CarController_Mobile cont;

    public GameObject offerDialog;
    public GameObject offerButton;
    public GameObject removeAdsButton;

    public GameObject crashEffect;

    public UnityEngine.Events.UnityAction doubleCoinsListener;

    public float driftScore;
    public int coinScore;
    int corners;

    public float DriftScore
    {
        get
        {
            return driftScore;
        }
    }

    public void AddDriftScore(float score)
    {
        driftScore += score;
        driftScoreText.text = driftScore.ToString("F0");
    }

    public int GetCorners
    {
        get
        {
            return corners;
        }
    }

    public void CornerPassed()
    {
        corners++;
        // Each corner adds 0.03 to the shared GameConstants.speedFactor.
        GameConstants.speedFactor += 0.03f;
        cornersPassedText.text = corners.ToString();
    }

    void Awake()
    {
        // timeScale is global and outlives scene loads, so this keeps a run from starting frozen
        // after a paused panel.
        Time.timeScale = 1;
        instance = this;

        if (cam == null)
        {
            Debug.Log("Please attach ChaseCamera to GameManager");
        }
        if (crashEffect == null)
        {
            Debug.Log("Crash Effect particle is not assigned to GameManager");
        }
        // Adding 0 refreshes the drift text so it shows 0 at the start of a run.
        AddDriftScore(0);
        corners = 0;
        if (PlayerPrefs.GetInt("Remove_Ads") == 1)
        {
            removeAdsButton.SetActive(false);
        }

        // Built in Awake because OnEnable, which registers it, runs after Awake.
        doubleCoinsListener = new UnityEngine.Events.UnityAction(OnDoubleCoinsComplete);
    }


    private void OnEnable()
    {
        EventManager.StartListening("DoubleCoins", doubleCoinsListener); 
    }

    private void OnDisable()
    {
        EventManager.StopListening("DoubleCoins", doubleCoinsListener);
    }

    public void DoubleCoinsClick()
    {
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
        {
            Debug.Log("calling Double Coins");
            RewardedVideoManager.instance.adType = AdType.COINS;
            ConsoliAds.Instance.ShowRewardedVideo(1);
        }
        else
        {
            Debug.Log("NO Video");
            noVideoDialog.SetActive(true);
        }
    }



    void Start () {
        ConsoliAds.Instance.LoadRewarded(1);
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
        {
            // Availability is checked only once here: if no video is ready at Start, the offer
            // button never appears in this scene. Otherwise it shows after 3 s and again every 15
            // s.
            InvokeRepeating("offerButtonEnable",3f,15f);
        }
	}

    public void offerButtonNo()
    {
        Time.timeScale = 1;
        offerDialog.SetActive(false);
    }

    public void OfferButtonClic()
    {

        offerDialog.SetActive(true);
        // Freezes play while the offer dialog is open; both dialog buttons set it back to 1.
        Time.timeScale = 0;

    }

    public void MakeEmail()
    {
        string email = "feedback@studio.example";
        string subject = MyEscapeURL("FEEDBACK/SUGGESTION: Dr Drifting: Drift Car Driving");
        string body = MyEscapeURL("Please Enter your message here" +
         "\n\n\n\n________\n\nPlease Do Not Modify This\n\nModel: " + SystemInfo.deviceModel + "\n\nOS: " + SystemInfo.operatingSystem + "\n\n________");

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void OfferDialogYesButton()
    {
        Time.timeScale = 1;
        offerDialog.SetActive(false);


        if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
        {
            // The tag is set before the video is shown because RewardedVideoManager reads adType
            // when the completion arrives, to choose the event to fire.
            RewardedVideoManager.instance.adType = AdType.HEADSTART;
            ConsoliAds.Instance.ShowRewardedVideo(1);
        }
        else
        {
            noVideoDialog.SetActive(true);
        }

    }

    void offerButtonEnable()
    {
        offerButton.SetActive(true);
        offerButton.GetComponent<Animator>().Play(0);
    }

    // Update is called once per frame
    void Update () {

        // Refreshed every frame, so coins added by showRewardAnim appear without a separate text
        // update.
        coinText.text = coinScore.ToString();


        if (PlayerPrefs.GetInt(GameConstants.help, 0) == 1)
        {
            helpText.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.Escape) && GameConstants.pauseCheck)
        {
        }

    }

    public void Restart()
    {
        driftScore = 0;
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }



    public void showRewardAnim()
    {

        coinPickUp.Play();
        coinScore++;
        // Each pickup spawns a reward text parented to rewardTextPos and placed at that anchor's
        // origin.
        GameObject rtext=Instantiate(rewardText);
        rtext.transform.SetParent(rewardTextPos.transform);
        rtext.transform.localPosition = Vector3.zero;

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

    public void rateUs()
    {
        btnSource.Play();
        Time.timeScale = 1;
        // Once this is set, showRateUspanel never shows the panel again.
        PlayerPrefs.SetInt("rateUs", 1);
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
        SceneManager.LoadScene("MainMenu");
    }

    public void restartWithAd()
    {
        btnSource.Play();
        Time.timeScale = 1;
        driftScore = 0;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    public void restartWithAd2()
    {
        btnSource.Play();
        Time.timeScale = 1;
        SceneManager.LoadScene("Tutorial");
    }


    // showRateUpsanel is called when the player is dead
    public void showRateUspanel()
    {
        if (PlayerPrefs.GetInt("rateUs", 0) != 1)
        {
            // The counter cycles 1, 2, 3. A call at 3 shows the panel and resets the counter to 1,
            // so after a showing the panel next appears on the third call.
            if (GameConstants.rateUsCount == 3)
            {
                rateUsPanel.SetActive(true);
                GameConstants.rateUsCount = 1;
            }
            else
            {
                GameConstants.rateUsCount++;
            }
        }
    }

    private void OnDoubleCoinsComplete()
    {
        // Doubling runs after GameOver already banked coinScore once, so the same amount again
        // is banked; 10 coins become 20 here and 20 are banked in total.
        PlayerPrefs.SetInt(GameConstants.currency, PlayerPrefs.GetInt(GameConstants.currency) + coinScore);
        coinScore = coinScore * 2;
        coinScoreText.text = string.Empty + coinScore;
        // The offer is spent, so a later video can't double the run's coins again.
        doubleCoinsButton.SetActive(false);
    }

    public void GameOver()
    {
        // With chase off, ChaseCamera stops following and only faces its last look-at point.
        cam.chase = false;
        cam.Shake(1f, 0.6f);
        gameWindow.SetActive(false);
        gameOverWindow.SetActive(true);
        // SaveHighscore banks the run's coins.
        SaveHighscore();

        showRateUspanel();

        if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
        {
            // Offered only when a video is ready at this moment; OnDoubleCoinsComplete hides it
            // again after use.
            doubleCoinsButton.SetActive(true);
        }

        ConsoliAds.Instance.ShowInterstitial(0);
    }

    void SaveHighscore()
    {
        float highScore = PlayerPrefs.GetFloat("DriftScore");
        // Drift score and corner count are saved as a pair, and only when the drift score beats
        // the stored best. A missing key reads as 0, so any positive first score counts.
        if (driftScore > highScore)
        {
            PlayerPrefs.SetFloat("DriftScore", driftScore);
            PlayerPrefs.SetInt("CornersPassed", corners);
            PlayerPrefs.Save();
            newBestText.SetActive(true);
        }
        PlayerPrefs.SetInt(GameConstants.currency, PlayerPrefs.GetInt(GameConstants.currency, 0) + coinScore);

        // Distance is truncated for both the comparison and the save, so 123.9 is stored as 123,
        // while the F0 text below shows 124.
        if((int)cont.distVal> PlayerPrefs.GetInt(GameConstants.distance, 0))
        {
            PlayerPrefs.SetInt(GameConstants.distance, (int)cont.distVal);
            PlayerPrefs.Save();
        }

        highscoreText.text = driftScore.ToString("F0");
        coinScoreText.text = coinScore.ToString("F0");
        distanceScoreText.text = cont.distVal.ToString("F0");
    }

    public void ExitToMainMenu()
    {
        // The interstitial is skipped only when GPEndCount is exactly 1.
        if (GameConstants.GPEndCount != 1)
        {
            ConsoliAds.Instance.ShowInterstitial(4);
        }
        SceneManager.LoadScene("MainMenu");

    }
}
