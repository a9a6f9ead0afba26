/*
 * Popup that grants attribute points for a rewarded ad: the reward handler calls Player.WatchAd.
 * When the reward ad closes, the popup hides and loads its ads again, so the next opening has one
 * ready.
 */
using UnityEngine;

/// <summary>
/// 关闭获取更多属性点界面
/// </summary>
public class CloseMoreAtt : CloseToggle<GetMoreAttPoints>
{
}

/// <summary>
/// 获取更多属性点
/// </summary>
public class GetMoreAttPoints : BannerAndRewardUI
{
    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register<GetMoreAttPoints>(this);
    }

    protected override CsjBannerAndReward GetCsjBannerAndReward()
    {
        return new CsjBannerAndReward(this, MonoSingle<SDKManager>.Instance.MoreAttributeBanner, MonoSingle<SDKManager>.Instance.MoreAttributeReward, ByteDance.Union.AdOrientation.Vertical, "five attpoints");
    }

    public override void OnGetReward()
    {
        Debug.Log("add attribute after watch ad");
        MonoSingle<PlayerManager>.Instance.Player.WatchAd();
    }

    public override void OnRewardAdClose()
    {
        base.OnRewardAdClose();

        OnHide();

        _bannerAndReward.LoadAd();
    }
}
