/*
 * Forwards each interstitial impression to analytics, tagged with the current menu. It subscribes
 * in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using AnalyticsPack;
using AdvertisingPack;

public class AnalyticsGameAdapter : MonoBehaviour
{
    private void Start()
    {
        AdvTools.Interstitial.OnImpression += Impression;
    }

    private void OnDestroy()
    {
        AdvTools.Interstitial.OnImpression -= Impression;
    }

    void Impression()
    {
        Analytics.Instance.events.main.Impression(Analytics.Instance.CurrentMenu);
    }
}
