namespace ByteDance.Union {
    using UnityEngine;

    /// <summary>
    /// Ad dislike wrapper
    /// </summary>
    public sealed class AdDislike {
        /// <summary>
        /// Native ad object
        /// </summary>
        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad) {
            this.ad = ad;
        }

        /// <summary>
        /// Show dislike dialog
        /// </summary>
        public void ShowDislikeDialog() {
            // Forwards to the Java object's showDislikeDialog method through JNI.
            ad.Call("showDislikeDialog");
        }

        /// <summary>
        /// Setup dislike callback
        /// </summary>
        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener) {
            // The listener is wrapped in a callback object the Java side can call, then handed to
            // the native ad.
            DislikeInteractionCallback callback = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", callback);
        }
    }
}
