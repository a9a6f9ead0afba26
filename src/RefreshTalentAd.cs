/*
 * Popup that refreshes talents for a rewarded ad. Its banner and reward slots come from the
 * talent-select entries on SDKManager, and a granted reward calls TalentSelect.ResetAll. When the
 * reward ad closes, the popup hides and loads its ads again. CloseRefreshAd closes it.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关闭刷新天赋广告界面
/// </summary>
public class CloseRefreshAd : CloseToggle<RefreshTalentAd>
{
}

/// <summary>
/// 刷新天赋广告按钮
/// </summary>
public class RefreshTalentAd : BannerAndRewardUI
{
    [SerializeField] TalentSelect _talentSelect;

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register<RefreshTalentAd>(this);
    }

    protected override CsjBannerAndReward GetCsjBannerAndReward()
    {
        return new CsjBannerAndReward(this, 
            MonoSingle<SDKManager>.Instance.TalentSelectBanner, 
            MonoSingle<SDKManager>.Instance.TalentSelectReward,
            ByteDance.Union.AdOrientation.Vertical,
            "reset talent");
    }

    public override void OnGetReward()
    {
        _talentSelect.ResetAll();
    }

    public override void OnRewardAdClose()
    {
        base.OnRewardAdClose();

        OnHide();

        _bannerAndReward.LoadAd();
    }
}
