// Stand-in for the ad SDK's types (ByteDance.Union) that the game's listener interfaces name but never use here.
namespace ByteDance.Union
{
    public sealed class BannerAd
    {
    }

    public sealed class FeedAd
    {
    }

    public sealed class DrawFeedAd
    {
    }

    public sealed class InteractionAd
    {
    }

    public sealed class NativeAd
    {
    }

    public sealed class BUSplashAd
    {
    }

    /// <summary>
    /// Stands for the callback that the Java side would call; there is no Java here, so it is never called.
    /// </summary>
    public sealed class DislikeInteractionCallback
    {
        public DislikeInteractionCallback(object listener)
        {
        }
    }
}
