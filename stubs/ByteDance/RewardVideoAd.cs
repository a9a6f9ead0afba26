// Stand-in for the ad SDK's reward video (ByteDance.Union.RewardVideoAd): plays out in three frames, no video.
using UnityEngine;

namespace ByteDance.Union
{
    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnRewardVerify();
        void OnAdClose();
    }

    public sealed class RewardVideoAd
    {
        private readonly AdSlot _slot;

        internal RewardVideoAd(AdSlot slot)
        {
            _slot = slot;
        }

        /// <summary>
        /// Answers on the next frames, one each: shown, reward verified, closed.
        /// </summary>
        public void ShowRewardVideoAd(IRewardAdInteractionListener listener)
        {
            var name = "ad reward video " + _slot.CodeId;
            SDK.Later(() =>
            {
                Debug.Log(name + " shown (" + (_slot.Orientation == 0 ? "vertical" : "horizontal") + ")");
                listener.OnAdShow();
                SDK.Later(() =>
                {
                    Debug.Log(name + " reward verified: " + _slot.RewardName);
                    listener.OnRewardVerify();
                    SDK.Later(() =>
                    {
                        Debug.Log(name + " closed");
                        listener.OnAdClose();
                    });
                });
            });
        }
    }
}
