using ByteDance.Union;
using UnityEngine;

/// <summary>
/// The banner of a page without a reward video; it shows only while its page shows.
/// </summary>
public class BannerAdPage : IExpressBannerAdListener
{
    private readonly string _bannerId;
    private readonly UIBase _page;
    private ExpressAd _bannerAd;

    public BannerAdPage(string bannerId, UIBase page)
    {
        _bannerId = bannerId;
        _page = page;
    }

    public void LoadAd()
    {
        MonoSingle<SDKManager>.Instance.AD.LoadBanner(_bannerId, this);
    }

    /// <summary>
    /// Loads first when no banner is loaded; it then shows when it arrives, if the page still shows.
    /// </summary>
    public void ShowAd(ShowAdType type)
    {
        if (_bannerAd == null)
        {
            LoadAd();
        }
        else
        {
            _bannerAd.Show();
        }
    }

    /// <param name="loadNext">load the next banner at once</param>
    public void OnDisposeAd(bool loadNext)
    {
        _bannerAd?.Dispose();
        _bannerAd = null;
        if (loadNext)
        {
            LoadAd();
        }
    }

    public void OnError(int code, string message)
    {
        Debug.Log($"banner {_bannerId} load failed {code} : {message}");
    }

    public void OnExpressBannerAdLoad(ExpressAd ad)
    {
        _bannerAd = ad;
        if (_page.IsShowing)
        {
            ad.Show();
        }
    }
}
