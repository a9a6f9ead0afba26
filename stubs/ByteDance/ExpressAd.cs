// Stand-in for the ad SDK's express banner (ByteDance.Union.ExpressAd): prints what a player would see.
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class ExpressAd
    {
        private readonly string _codeId;

        internal ExpressAd(string codeId)
        {
            _codeId = codeId;
        }

        public void Show()
        {
            Debug.Log("ad banner " + _codeId + " shown");
        }

        public void Hide()
        {
            Debug.Log("ad banner " + _codeId + " hidden");
        }

        public void Dispose()
        {
            Debug.Log("ad banner " + _codeId + " disposed");
        }
    }
}
