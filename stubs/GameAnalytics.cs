// Stand-in for the GameAnalytics SDK: a design event is only logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) { Debug.Log("GameAnalytics: " + eventName); }
    }
}
