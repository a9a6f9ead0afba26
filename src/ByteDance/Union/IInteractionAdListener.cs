namespace ByteDance.Union
{
    /// <summary>
    /// InteractionAd广告加载回调
    /// </summary>
    public interface IInteractionAdListener
    {
        /// <summary>
        /// 加载失败
        /// </summary>
        /// <param name="code">错误码</param>
        void OnError(int code, string message);

        /// <summary>
        /// 加载成功
        /// </summary>
        /// <param name="ad">InteractionAd广告对象</param>
        void OnInteractionAdLoad(InteractionAd ad);
    }
}
