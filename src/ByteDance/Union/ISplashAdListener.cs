namespace ByteDance.Union
{
    /// <summary>
    /// Three outcomes reach this listener: error with code and message, loaded ad, or timeout.
    /// </summary>
    public interface ISplashAdListener
    {
        /// <summary>
        /// 加载失败
        /// </summary>
        /// <param name="code">错误码</param>
        void OnError(int code, string message);
        /// <summary>
        /// 开屏广告加载成功
        /// </summary>
        /// <param name="ad">BUSplashAd对象</param>
        void OnSplashAdLoad(BUSplashAd ad);
        /// <summary>
        /// 广告拉取网络请求超时
        /// </summary>
        void OnTimeout();
    }
}
