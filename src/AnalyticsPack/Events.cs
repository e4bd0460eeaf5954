namespace AnalyticsPack
{
    /// <summary>
    /// The event groups of one Analytics.
    /// </summary>
    public class Events
    {
        public EventsMain main;
        public EventsAnimal animal;

        public Events(Analytics analytics)
        {
            main = new EventsMain(analytics);
            animal = new EventsAnimal(analytics);
        }
    }
}
