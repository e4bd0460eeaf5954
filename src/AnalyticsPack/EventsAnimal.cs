namespace AnalyticsPack
{
    /// <summary>
    /// Events of the animal mode. Before each event, UpdateAllParams lets the player's abilities
    /// fill the health and hunger fields, which the event then carries.
    /// </summary>
    public class EventsAnimal
    {
        public enum KillReason
        {
            Superattack
        }

        public static event System.Action<EventsAnimal> UpdateAllParams;

        public float health;
        public float health_current;
        public float hunger;
        public float hungry_current;

        private Analytics analytics;

        public EventsAnimal(Analytics analytics)
        {
            this.analytics = analytics;
        }

        public void Action(KillReason reason)
        {
            UpdateAllParams?.Invoke(this);

            Ev e = new Ev("action");
            e.parameters["reason"] = reason.ToString();
            e.parameters["health"] = health;
            e.parameters["health_current"] = health_current;
            e.parameters["hunger"] = hunger;
            e.parameters["hungry_current"] = hungry_current;
            analytics.Send(e);
        }
    }
}
