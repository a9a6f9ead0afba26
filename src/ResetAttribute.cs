/*
 * Popup that resets attributes for a rewarded ad. The reward calls FateWheel.ResetAttribute, which
 * resets the saved data and refreshes the wheel's items. When the reward ad closes, the popup
 * hides and reloads its ads for the next opening.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关闭重置属性界面
/// </summary>
public class CloseResetAtt : CloseToggle<ResetAttribute>
{
}

/// <summary>
/// 玩家重置属性选项
/// </summary>
public class ResetAttribute : BannerAndRewardUI
{
    [SerializeField] FateWheel _fateWheel;

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register<ResetAttribute>(this);
    }

    protected override CsjBannerAndReward GetCsjBannerAndReward()
    {
        return new CsjBannerAndReward(this, MonoSingle<SDKManager>.Instance.FateWheelBanner, MonoSingle<SDKManager>.Instance.FateWheelReward, ByteDance.Union.AdOrientation.Vertical, "reset att");
    }

    public override void OnGetReward()
    {
        _fateWheel.ResetAttribute();
    }

    public override void OnRewardAdClose()
    {
        base.OnRewardAdClose();

        OnHide();

        _bannerAndReward.LoadAd();
    }
}
