/// <summary>
/// What a rewarded video grants: an inventory item or cash.
/// </summary>
public enum RewardType
{
    InventoryItem,
    Cash
}

/// <summary>
/// How a rewarded video ended, as AdsManager reports it through OnRewardedVideoCallBack.
/// </summary>
public enum RewardVideoResults
{
    Success,
    Cancelled,
    Failed,
    Unknown,
    NotReady,
    Duplicated
}
