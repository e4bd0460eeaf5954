// Stand-in for the ad SDK's pack loader: the cross-promo and YouTube data cannot be had here, so
// every listener hears false as soon as it is added.
using System;

namespace AdvertisingPack
{
    public static class PackControl
    {
        public static void AddOnLoadListener(Action<bool> listener)
        {
            listener(false);
        }

        public static void RemoveOnLoadListener(Action<bool> listener)
        {
            // Nothing is kept: a listener has already heard its answer when it was added.
        }
    }
}
