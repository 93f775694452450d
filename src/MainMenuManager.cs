/*
 * Runs the main menu: it hides the remove-ads button for buyers, shows a banner ad, asks for exit
 * confirmation through an overlay on Escape, and leaves for level selection.
 * PurchaseSuccessfullEvent applies completed purchases by writing PlayerPrefs flags that other
 * scenes read, such as "totallevelsno" for LevelSelectionController and skipAll for
 * GamePlayManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using GameAnalyticsSDK;

public class MainMenuManager : MonoBehaviour
{
    public GameObject exitLayer;
    public AudioClip btnSound;
    public GameObject removeAdBtn;
    public GameObject buyBtn;
    public GameObject loadingScreen;

    public UnityAction purchaseListener;


    void Awake()
    {
        // Awake runs before Start, so buyers with "Remove_Ads" stored as 1 never see the button.
        if (PlayerPrefs.GetInt("Remove_Ads") == 1)
        {
            removeAdBtn.SetActive(false);
        }
    }

    void Start()
    {
        Time.timeScale = 1;
        GameAnalytics.NewDesignEvent("Main Menu");
        GameConstants.mainMenuCheck = false;
        ConsoliAds.Instance.ShowBanner(0);
    }
    private void Update()
    {
        // The overlay check means Escape opens the exit prompt and shows an interstitial only
        // once, until noExit hides the overlay again.
        if (Input.GetKeyDown(KeyCode.Escape) && !exitLayer.activeSelf)
        {
            exitLayer.SetActive(true);
            ConsoliAds.Instance.ShowInterstitial(0);
        }
    }
    public void yesExit()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
        Application.Quit();
    }
    public void noExit()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
        exitLayer.SetActive(false);
    }

    public void onPlayPressed()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);

        ConsoliAds.Instance.ShowInterstitial(0);
        loadingScreen.SetActive(true);
        SceneManager.LoadScene("LevelSelection");
    }

    public void onMoreAppsPressed()
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
        Application.OpenURL(GameConstants.MoreAppsLink);
    }
    public void buyIAP(string str)
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(btnSound);
        Debug.Log("IAP clicked");
    }

    #region IAP Complete
    /// <summary>
    /// Skip-levels and unlock-all set totallevelsno to 15, more than the ten levels, so
    /// unlockLevels opens every lock image; unlock-all also stores "UnLockAll" and hides ads as
    /// remove-ads does. The unlock-cars case only saves, and any other SKU is treated as remove-ads
    /// but leaves the button visible.
    /// </summary>
    public void PurchaseSuccessfullEvent(string categoryName, string skuId, float value)
    {

        switch (skuId)
        {
            case "android.test.purchased":
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                break;
            case "ralmedex.ras.removeads":
                PlayerPrefs.SetInt("Remove_Ads", 1);
                PlayerPrefs.Save();
                removeAdBtn.SetActive(false);
                ConsoliAds.Instance.HideBanner();
                break;
            case "ralmedex.ras.skiplevels":
                PlayerPrefs.SetInt("totallevelsno", 15);
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                break;
            case "ralmedex.ras.unlockcars":
                PlayerPrefs.Save();
                break;
            case "ralmedex.ras.unlockall":
                PlayerPrefs.SetInt("UnLockAll", 1); ;
                ConsoliAds.Instance.HideBanner();
                PlayerPrefs.SetInt("totallevelsno", 15);
                PlayerPrefs.SetInt(GameConstants.skipAll, 1);
                PlayerPrefs.Save();
                removeAdBtn.SetActive(false);
                break;
            default:
                Debug.Log("Used Default Success");
                ConsoliAds.Instance.HideBanner();
                PlayerPrefs.SetInt("Remove_Ads", 1);
                PlayerPrefs.Save();
                break;
        }
    }
    #endregion
}
