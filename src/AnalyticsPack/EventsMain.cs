/*
 * Builds analytics events for upgrade purchases, item purchases and impressions. Each method
 * creates an Ev with a fixed event name, fills its parameters under fixed keys and sends it
 * through the Analytics passed to the constructor. The upgrade level travels as a float, while
 * category and id are ints.
 */
namespace AnalyticsPack
{
    /// <summary>
    /// Purchases and ad impressions.
    /// </summary>
    public class EventsMain
    {
        private Analytics analytics;

        public EventsMain(Analytics analytics)
        {
            this.analytics = analytics;
        }

        public void BuyUpgrade(int category, int id, float level)
        {
            Ev e = new Ev("buy_upgrade");
            e.parameters["category"] = category;
            e.parameters["id"] = id;
            e.parameters["level"] = level;
            analytics.Send(e);
        }

        public void BuyItem(int category, int id)
        {
            Ev e = new Ev("buy_item");
            e.parameters["category"] = category;
            e.parameters["id"] = id;
            analytics.Send(e);
        }

        public void Impression(string menu)
        {
            Ev e = new Ev("impression");
            e.parameters["menu"] = menu;
            analytics.Send(e);
        }
    }
}
