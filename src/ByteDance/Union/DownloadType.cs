/*
 * Two download click modes: a plain click, or a click with prompt popup.
 */
namespace ByteDance.Union
{
    public enum DownloadType
    {
        // 普通点击
        DownloadTypeNoPopup,
        // 下载提示点击
        DownloadTypePopup
    }
}
