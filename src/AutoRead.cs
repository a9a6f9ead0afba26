/*
 * Reward-ad panel that must be watched before auto-read can start. It uses the gaming banner and
 * reward slots, and it triggers its close toggle after the reward ad closes. InitGetReward clears
 * the reward so the ad is needed again.
 */
using UnityEngine;
using ByteDance.Union;
public class AutoRead : BannerAndRewardUI
{
    protected override CsjBannerAndReward GetCsjBannerAndReward()
    {
        return new CsjBannerAndReward(this, MonoSingle<SDKManager>.Instance.GamingBanner, MonoSingle<SDKManager>.Instance.GamingReward, AdOrientation.Vertical, "three exp");
    }

    [SerializeField]
    private CloseAutoReadAd _close;

    public void InitGetReward()
    {
        _isGetReward = false;
    }
    public override void OnRewardAdClose()
    {
        base.OnRewardAdClose();
        _close.Trigger();
    }

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register(this);
    }
}
