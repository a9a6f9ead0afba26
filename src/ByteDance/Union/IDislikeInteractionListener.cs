namespace ByteDance.Union
{
    /// <summary>
    /// 默认dislike弹窗反馈
    /// 通过设置dislikeDialog(DislikeInteractionListener)或者setDislikeDialogCallback()方法
    /// </summary>
    public interface IDislikeInteractionListener
    {
        /// <summary>
        /// 选中后的回调
        /// </summary>
        /// <param name="position">具体选项</param>
        /// <param name="value">上报的labels</param>
        /// <param name="enforce">是否需要强制用户选择后才能关闭弹窗,enforce为true时：点dislike必须选择具体原因，直接点叉叉不关闭</param>
        void OnSelected(int position, string value, bool enforce);
        /// <summary>
        /// 点击取消后的回调
        /// </summary>
        void OnCancel();
        /// <summary>
        /// 弹窗显示自动回调
        /// </summary>
        void OnShow();
    }
}
