// Stand-in for the ConsoliAds ad SDK. Rewarded videos: LoadRewarded makes one ready at a placement,
// ShowRewardedVideo plays a ready one (shown, then completed) and empties the placement until the next
// load; with none ready it does nothing. Interstitials and banners are only logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    static ConsoliAds instance;
    public static ConsoliAds Instance { get { return instance ?? (instance = new ConsoliAds()); } }

    public static event Action onRewardedVideoAdShownEvent;
    public static event Action onRewardedVideoAdCompletedEvent;

    readonly HashSet<int> ready = new HashSet<int>();

    public void LoadRewarded(int placement) { ready.Add(placement); }

    public bool IsRewardedVideoAvailable(int placement) { return ready.Contains(placement); }

    public void ShowRewardedVideo(int placement)
    {
        if (!ready.Remove(placement)) return;
        Debug.Log("ConsoliAds: rewarded video at placement " + placement);
        onRewardedVideoAdShownEvent?.Invoke();
        onRewardedVideoAdCompletedEvent?.Invoke();
    }

    public void ShowInterstitial(int placement) { Debug.Log("ConsoliAds: interstitial at placement " + placement); }
    public void ShowBanner(int placement) { Debug.Log("ConsoliAds: banner at placement " + placement); }
    public void HideBanner() { Debug.Log("ConsoliAds: banner hidden"); }
}
