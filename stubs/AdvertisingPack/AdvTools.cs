// Stand-in for the ad SDK's tools: an interstitial shows nothing here; Show only reports the
// impression.
using System;
using UnityEngine;

namespace AdvertisingPack
{
    public static class AdvTools
    {
        public static class Interstitial
        {
            public static event Action OnImpression;

            public static void Show()
            {
                Debug.Log("Показ межстраничной рекламы");
                OnImpression?.Invoke();
            }
        }
    }
}
