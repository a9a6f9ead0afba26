/*
 * Splash ad click areas: the full screen (1) or the download bar (2).
 */
namespace ByteDance.Union
{
    public enum SplashButtonType
    {
        // 全屏点击
        FullScreen = 1,
        // 下载类按钮点击
        DownloadBar = 2,
    }
}
