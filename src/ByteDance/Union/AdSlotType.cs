using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 广告类型
    /// </summary>
    public enum AdSlotType
    {
        /// <summary>
        /// Values are implicit from zero, so inserting a member shifts every later value by one.
        /// </summary>
        Banner,
        InteractionAd,      //插屏广告
        Splash,             //开屏广告：半屏开屏和全屏开屏，开屏广告一定需要有超时时间
        CachedSplash,       //开屏广告：个性化模板（老的代码位类型仍然沿用前面的枚举类型TYPE_SPLASH）
        Feed,               //Feed广告：原生模板广告
        RewardVideo,        //激励视频广告
        FullScreenVideo,    //全屏视频广告
        DrawFeed            //Draw信息流广告
    }
}
