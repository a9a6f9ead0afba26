namespace ByteDance.Union
{
    /// <summary>
    /// BannerAd广告加载回调
    /// </summary>
    public interface IBannerAdListener
    {
        /// <summary>
        /// 加载失败
        /// </summary>
        /// <param name="code">错误码</param>
        void OnError(int code, string message);
        /// <summary>
        /// 广告条对象
        /// </summary>
        void OnBannerAdLoad(BannerAd ad);
    }
}
