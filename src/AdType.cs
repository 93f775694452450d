/// <summary>
/// What a finished rewarded video grants; see RewardedVideoManager.
/// </summary>
public enum AdType
{
    REVIVE,
    COINS,
    PURCHASE,
    HEADSTART,
    EXITOFFER
}
