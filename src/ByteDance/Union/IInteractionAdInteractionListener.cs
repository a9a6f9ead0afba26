namespace ByteDance.Union
{
    /// <summary>
    /// InteractionAd 广告交互回调
    /// </summary>
    public interface IInteractionAdInteractionListener
    {
        /// <summary>
        /// 广告点击
        /// </summary>
        void OnAdClicked();
        /// <summary>
        /// 广告展示
        /// </summary>
        void OnAdShow();
        /// <summary>
        /// 广告消失
        /// </summary>
        void OnAdDismiss();
        /// <summary>
        /// 开发者主动移除广告时回调
        /// </summary>
        void onAdRemoved();
    }
}
