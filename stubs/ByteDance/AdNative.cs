// Stand-in for the ad SDK's entry (ByteDance.Union SDK, AdNative, AdSlot): loads ads locally, with no network.
using System;
using System.Threading;
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            Debug.Log("ad sdk started");
            return new AdNative();
        }

        /// <summary>
        /// Runs the action on a later frame, as the SDK answers from its own thread through the main loop.
        /// </summary>
        internal static void Later(Action action)
        {
            SynchronizationContext.Current.Post(_ => action(), null);
        }
    }

    /// <summary>
    /// What to load: the code id of an ad slot, and for a reward video its orientation (0 vertical) and reward.
    /// </summary>
    public sealed class AdSlot
    {
        public string CodeId;
        public int Orientation;
        public string RewardName;
    }

    public interface IExpressBannerAdListener
    {
        void OnError(int code, string message);
        void OnExpressBannerAdLoad(ExpressAd ad);
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);
        void OnRewardVideoAdLoad(RewardVideoAd ad);
    }

    /// <summary>
    /// Loading answers on a later frame with a new ad for the slot's code id, or an error for an empty id.
    /// </summary>
    public sealed class AdNative
    {
        public void LoadExpressBannerAd(AdSlot slot, IExpressBannerAdListener listener)
        {
            SDK.Later(() =>
            {
                if (string.IsNullOrEmpty(slot.CodeId))
                {
                    listener.OnError(40004, "empty code id");
                    return;
                }
                Debug.Log("ad banner " + slot.CodeId + " loaded");
                listener.OnExpressBannerAdLoad(new ExpressAd(slot.CodeId));
            });
        }

        public void LoadRewardVideoAd(AdSlot slot, IRewardVideoAdListener listener)
        {
            SDK.Later(() =>
            {
                if (string.IsNullOrEmpty(slot.CodeId))
                {
                    listener.OnError(40004, "empty code id");
                    return;
                }
                Debug.Log("ad reward video " + slot.CodeId + " loaded");
                listener.OnRewardVideoAdLoad(new RewardVideoAd(slot));
            });
        }
    }
}
