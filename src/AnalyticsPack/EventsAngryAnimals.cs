namespace AnalyticsPack
{
    /// <summary>
    /// Parameters of the angry animals mode, filled by the player's abilities through
    /// UpdateAllParams.
    /// </summary>
    public class EventsAngryAnimals
    {
        public static event System.Action<EventsAngryAnimals> UpdateAllParams;

        public float health;
        public float health_current;
    }
}
