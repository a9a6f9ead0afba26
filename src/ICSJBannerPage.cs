/*
 * Contract for a page that holds an express banner ad and its showing flag.
 */
using ByteDance.Union;

using UnityEngine;

public interface ICSJBannerPage : ICSJAdPage
{
    bool IsPageShowing { get; set; }

    ExpressAd BannerAd { get; set; }
    string BannerAdId { get; }

    void OnApplicationPause();
}
