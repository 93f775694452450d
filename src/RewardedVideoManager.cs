/*
 * Keeps one persistent object that turns the ad SDK's rewarded-video callbacks into game events
 * and analytics. Callers set adType and then show the video. When the SDK reports the video as
 * shown or completed, the current adType picks the design event to send. On completion it also
 * picks the EventManager event to trigger. The SDK handlers are attached while the object is
 * enabled and detached when it is disabled.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class RewardedVideoManager : MonoBehaviour {


    public static RewardedVideoManager instance;
    public AdType adType;

    private void Awake()
    {
        // The first instance survives scene loads. A copy that appears when a scene holding this
        // object loads again destroys itself, so instance keeps pointing at the original.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += CompleteReward;
        ConsoliAds.onRewardedVideoAdShownEvent += OnVideoShown;
    }


    public void CompleteReward()
    {
        Debug.Log("Complete Reward Complete With " + adType);
        // adType is read when the callback arrives, so it holds whatever the last caller set. A
        // value not listed here triggers nothing and reports nothing.
        switch (adType)
        {
            case AdType.REVIVE:
                // The event has an effect only if some script registered under this exact name;
                // TriggerEvent ignores names with no listeners.
                EventManager.TriggerEvent("RewrdedVideoListener");
                ReportEvent("RewardedVideo:Revive_Panel:VideoCompleted");
                break;

            case AdType.COINS:
                EventManager.TriggerEvent("DoubleCoins");
                ReportEvent("RewardedVideo:CoinDoubleOffer_Panel:VideoCompleted");
                break;

            case AdType.PURCHASE:
                EventManager.TriggerEvent("UnlockCar");
                ReportEvent("RewardedVideo:Car_Unlock_Main_Menu_Screen:VideoCompleted");
                break;
            case AdType.HEADSTART:
                EventManager.TriggerEvent("HeadStartListener");
                ReportEvent("RewardedVideo:HeadStart_Offer_Btn:VideoCompleted");
                break;

            case AdType.EXITOFFER:
                EventManager.TriggerEvent("Unlockatexit");
                ReportEvent("RewardedVideo:ExitDialogOffer:VideoCompleted");
                break;
        }

    }

    private void ReportEvent(string eventString)
    {
        GameAnalytics.NewDesignEvent(eventString);
    }

    void OnVideoShown()
    {
        // Uses the same adType-to-panel mapping as CompleteReward, so the shown and completed
        // reports for one video carry matching labels.
        switch (adType)
        {
            case AdType.REVIVE:
                ReportEvent("RewardedVideo:Revive_Panel:VideoShown");
                break;

            case AdType.COINS:
                ReportEvent("RewardedVideo:CoinDoubleOffer_Panel:VideoShown");
                break;

            case AdType.PURCHASE:
                ReportEvent("RewardedVideo:Car_Unlock_Main_Menu_Screen:VideoShown");
                break;
            case AdType.HEADSTART:
                ReportEvent("RewardedVideo:HeadStart_Offer_Btn:VideoShown");
                break;

            case AdType.EXITOFFER:
                ReportEvent("RewardedVideo:ExitDialogOffer:VideoShown");
                break;
        }
    }

    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= CompleteReward;
        ConsoliAds.onRewardedVideoAdShownEvent -= OnVideoShown;
    }

    public bool IsLoaded()
    {
        // The placement the rewarded videos are loaded and shown at.
        return ConsoliAds.Instance.IsRewardedVideoAvailable(1);
    }
}
