/// <summary>
/// Shared run state and the PlayerPrefs keys and links that the scripts read and write.
/// </summary>
public static class GameConstants
{
    // PlayerPrefs keys
    public static string currency = "Currency";
    public static string distance = "Distance";
    public static string help = "Help";
    public static string skipAll = "SkipAll";

    // Car ownership keys, read back as "car" + index.
    public static string car2 = "car1";
    public static string car3 = "car2";
    public static string hmv = "car3";
    public static string bus = "car4";
    public static string tank = "car5";

    public static string RateUsLink = "https://studio.example/rate";
    public static string MoreAppsLink = "https://studio.example/apps";

    // Drift run speed factor; each corner adds to it.
    public static float speedFactor;
    // The rate-us panel comes on every third death.
    public static int rateUsCount = 1;
    public static int GPEndCount;

    // Level mode
    public static int activeLevel;
    public static bool pauseCheck;
    public static bool isGameCompleted;
    public static bool rewardVideoCheck;
    public static bool mainMenuCheck;
    public static bool firstObjectiveCleared;
    public static bool secondObjectiveCleared;
    public static bool isSirenOn;
    public static bool oneTimeCheck;
}
