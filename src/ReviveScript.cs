/*
 * Runs a five-second revive countdown each time its panel is enabled, and offers a button that
 * requests a rewarded video tagged REVIVE. If the time runs out or the player declines, the
 * game-over panel is shown, the car is crashed and the panel disables itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReviveScript : MonoBehaviour {


    public float waitTime;
    public Text reviveTimeText;
    public Slider revivePanelSlider;
    public CarController_Mobile controller_Mobile;
    public GameObject gameOverPanel;

    private AdType adType;
    // Use this for initialization
    public void OnEnable()
    {
        waitTime = 5;
        ConsoliAds.Instance.LoadRewarded(1);
        revivePanelSlider.value = 5;
        StartCoroutine(WaitForRevive());
    }


    public IEnumerator WaitForRevive()
    {
        while (waitTime > 0)
        {
            // The cast truncates, so 4.7 s left shows as 4 and the last fraction of a second shows
            // as 0.
            reviveTimeText.text = string.Empty+(int)waitTime;
            revivePanelSlider.value = waitTime;
            // Drops by the real time of each frame, so 5 lasts 5 s even while timeScale is near 0.
            waitTime -= Time.unscaledDeltaTime;
            yield return null;
        }
        NoButton();
        this.gameObject.SetActive(false);
    }

    public void YesButton()
    {
        // The reward does not arrive here; RewardedVideoManager turns the completed video into the
        // "RewrdedVideoListener" event.
        RewardedVideoManager.instance.adType = AdType.REVIVE;
        ConsoliAds.Instance.ShowRewardedVideo(1);
    }

    public void NoButton()
    {
        gameOverPanel.SetActive(true);
        controller_Mobile.CrashCarAt();
        this.gameObject.SetActive(false);
    }
}
