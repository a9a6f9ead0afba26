/*
 * Contract for a page that holds a rewarded video ad and its reward callbacks.
 */
using ByteDance.Union;

using UnityEngine;

public interface ICSJRewardPage : ICSJAdPage
{
    RewardVideoAd RewardAd { get; set; }
    string RewardAdId { get; }

    void OnGetReward();
    void OnRewardAdClose();
}
