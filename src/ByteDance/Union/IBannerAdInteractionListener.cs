namespace ByteDance.Union
{
    /// <summary>
    /// 广告交互回调
    /// </summary>
    public interface IBannerAdInteractionListener
    {
        /// <summary>
        /// 广告点击
        /// </summary>
        void OnAdClicked(int type);
        /// <summary>
        /// 广告展示
        /// </summary>
        void OnAdShow(int type);
    }
}
