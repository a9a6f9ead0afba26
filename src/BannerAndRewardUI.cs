using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pop-up with a banner, shown while the pop-up shows, and a reward video behind its reward button.
/// </summary>
public abstract class BannerAndRewardUI : UIBase, ICSJBannerPage, ICSJRewardPage
{
    [SerializeField] private Button _rewardButton;

    protected CsjBannerAndReward _bannerAndReward;

    /// <summary>
    /// Set by OnGetReward and cleared when the page shows, so a reward counts for the showing in which
    /// it was earned.
    /// </summary>
    protected bool _isGetReward;

    public bool IsGetReward => _isGetReward;

    public bool IsPageShowing
    {
        get => IsShowing;
        set => IsShowing = value;
    }

    public ExpressAd BannerAd { get; set; }
    public string BannerAdId => _bannerAndReward.BannerAdId;

    public RewardVideoAd RewardAd { get; set; }
    public string RewardAdId => _bannerAndReward.RewardAdId;

    protected abstract CsjBannerAndReward GetCsjBannerAndReward();

    protected override void Awake()
    {
        // Made before the base Awake, which shows a page shown by default.
        _bannerAndReward = GetCsjBannerAndReward();
        _rewardButton.onClick.AddListener(() => _bannerAndReward.ShowAd(ShowAdType.Reward));
        base.Awake();
    }

    public void LoadAllAd()
    {
        _bannerAndReward.LoadAd();
    }

    public void DisposeAllAdd()
    {
        _bannerAndReward.DisposeAd();
    }

    public virtual void OnGetReward()
    {
        _isGetReward = true;
    }

    public virtual void OnRewardAdClose()
    {
    }

    /// <summary>
    /// The banner needs nothing when the game pauses.
    /// </summary>
    public void OnApplicationPause()
    {
    }

    protected override void Show()
    {
        _isGetReward = false;
        base.Show();
        _bannerAndReward.ShowAd(ShowAdType.Banner);
    }

    protected override void Close()
    {
        _bannerAndReward.HideBanner();
        base.Close();
    }
}
