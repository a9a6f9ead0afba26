using ByteDance.Union;
using UnityEngine;

/// <summary>
/// 广告SDK: starts the ad SDK and loads banners and reward videos for a code id.
/// </summary>
public class CSJSdkManager : MonoBehaviour
{
    private AdNative _adNative;

    private void Awake()
    {
        _adNative = SDK.CreateAdNative();
    }

    public void LoadBanner(string codeId, IExpressBannerAdListener listener)
    {
        _adNative.LoadExpressBannerAd(new AdSlot { CodeId = codeId }, listener);
    }

    public void LoadReward(string codeId, AdOrientation orientation, string rewardName, IRewardVideoAdListener listener)
    {
        var adSlot = new AdSlot { CodeId = codeId, Orientation = (int)orientation, RewardName = rewardName };
        _adNative.LoadRewardVideoAd(adSlot, listener);
    }
}
