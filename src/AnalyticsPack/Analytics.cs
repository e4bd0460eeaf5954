using UnityEngine;

namespace AnalyticsPack
{
    /// <summary>
    /// Entry point of the game's analytics. Every event goes to each IAnalytics component on this
    /// GameObject.
    /// </summary>
    public class Analytics : MonoBehaviour
    {
        private static Analytics instance;

        public string CurrentMenu;
        public Events events;

        public static Analytics Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<Analytics>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            instance = this;
            events = new Events(this);
        }

        public void Send(Ev e)
        {
            foreach (IAnalytics analytics in GetComponents<IAnalytics>())
            {
                analytics.InvokeEvents(e);
            }
        }
    }
}
