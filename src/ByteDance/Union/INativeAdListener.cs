using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 加载的listener，对应通用模板feed广告
    /// </summary>
    public interface INativeAdListener
    {
        /// <summary>
        /// 加载失败
        /// </summary>
        /// <param name="code">错误码</param>
        void OnError(int code, string message);
        /// <summary>
        /// 加载成功
        /// </summary>
        /// <param name="list">广告列表</param>
        /// <param name="ad">AtNativeAd</param>
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }
}
