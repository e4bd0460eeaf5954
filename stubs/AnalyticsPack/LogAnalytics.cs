// Stand-in for the analytics service: an IAnalytics component that writes each event it is given
// to the log instead of sending it.
using System.Collections.Generic;
using Offerwall;
using UnityEngine;

namespace AnalyticsPack
{
    public class LogAnalytics : MonoBehaviour, IAnalytics
    {
        private bool inited;

        public bool IsInited()
        {
            return inited;
        }

        public void Init()
        {
            inited = true;
        }

        public void InvokeEvent(string name, string key, string val)
        {
            Debug.Log("Аналитика: " + name + " " + key + "=" + val);
        }

        public void InvokeEvents(Ev e)
        {
            List<string> parameters = new List<string>();
            foreach (KeyValuePair<string, object> parameter in e.parameters)
            {
                parameters.Add(parameter.Key + "=" + parameter.Value);
            }
            Debug.Log("Аналитика: " + e.name + " " + string.Join(", ", parameters));
        }

        public SDKInfo GetInfo()
        {
            return new SDKInfo { name = "LogAnalytics", status = inited ? SDKStatus.INITED : SDKStatus.WAITING };
        }
    }
}
