using ByteDance.Union;
using UnityEngine;

/// <summary>
/// Loads and shows the banner and the reward video of a page, which holds them. A verified reward
/// counts as a watched ad before the page gets it.
/// </summary>
public class CsjBannerAndReward : IExpressBannerAdListener, IRewardVideoAdListener, IRewardAdInteractionListener
{
    private readonly ICSJBannerPage _bannerPage;
    private readonly ICSJRewardPage _rewardPage;
    private readonly AdOrientation _orientation;
    private readonly string _rewardName;

    public string BannerAdId { get; }
    public string RewardAdId { get; }

    /// <param name="page">a page that is both an ICSJBannerPage and an ICSJRewardPage</param>
    public CsjBannerAndReward(ICSJAdPage page, string bannerId, string rewardId, AdOrientation orientation, string rewardName)
    {
        _bannerPage = (ICSJBannerPage)page;
        _rewardPage = (ICSJRewardPage)page;
        BannerAdId = bannerId;
        RewardAdId = rewardId;
        _orientation = orientation;
        _rewardName = rewardName;
    }

    /// <summary>
    /// Loads what the page lacks: its banner, and its reward video, which showing uses up.
    /// </summary>
    public void LoadAd()
    {
        if (_bannerPage.BannerAd == null)
        {
            MonoSingle<SDKManager>.Instance.AD.LoadBanner(BannerAdId, this);
        }
        if (_rewardPage.RewardAd == null)
        {
            MonoSingle<SDKManager>.Instance.AD.LoadReward(RewardAdId, _orientation, _rewardName, this);
        }
    }

    /// <summary>
    /// A banner not yet loaded shows when it arrives, if the page still shows; a reward video must be
    /// loaded already.
    /// </summary>
    public void ShowAd(ShowAdType type)
    {
        if ((type & ShowAdType.Banner) != 0)
        {
            if (_bannerPage.BannerAd == null)
            {
                MonoSingle<SDKManager>.Instance.AD.LoadBanner(BannerAdId, this);
            }
            else
            {
                _bannerPage.BannerAd.Show();
            }
        }

        if ((type & ShowAdType.Reward) != 0)
        {
            if (_rewardPage.RewardAd == null)
            {
                Debug.Log("reward ad " + RewardAdId + " not loaded");
                return;
            }
            GameState.IsShowAd = true;
            _rewardPage.RewardAd.ShowRewardVideoAd(this);
            _rewardPage.RewardAd = null;
        }
    }

    public void HideBanner()
    {
        _bannerPage.BannerAd?.Hide();
    }

    public void DisposeAd()
    {
        _bannerPage.BannerAd?.Dispose();
        _bannerPage.BannerAd = null;
        _rewardPage.RewardAd = null;
    }

    public void OnError(int code, string message)
    {
        Debug.Log($"ad load failed {code} : {message}");
    }

    public void OnExpressBannerAdLoad(ExpressAd ad)
    {
        _bannerPage.BannerAd = ad;
        if (_bannerPage.IsPageShowing)
        {
            ad.Show();
        }
    }

    public void OnRewardVideoAdLoad(RewardVideoAd ad)
    {
        _rewardPage.RewardAd = ad;
    }

    public void OnAdShow()
    {
    }

    public void OnRewardVerify()
    {
        MonoSingle<UserPrefsManager>.Instance.PlayerData.WatchAdCount += 1;
        MonoSingle<PlayerManager>.Instance.Player.CheckAdIsAchievement();
        _rewardPage.OnGetReward();
    }

    public void OnAdClose()
    {
        GameState.IsShowAd = false;
        _rewardPage.OnRewardAdClose();
    }
}
