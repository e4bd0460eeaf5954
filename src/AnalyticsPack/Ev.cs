using System.Collections.Generic;

namespace AnalyticsPack
{
    /// <summary>
    /// One analytics event: its name and its parameters by key.
    /// </summary>
    public class Ev
    {
        public string name;
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public Ev(string name)
        {
            this.name = name;
        }
    }
}
