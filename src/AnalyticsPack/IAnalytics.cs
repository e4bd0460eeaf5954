/*
 * Contract for an analytics backend: init check, event sending and SDK info.
 */
namespace AnalyticsPack
{
    public interface IAnalytics
    {
        bool IsInited();
        void Init();
        void InvokeEvent(string name, string key, string val);
        void InvokeEvents(Ev e);
        Offerwall.SDKInfo GetInfo();
    }
}
