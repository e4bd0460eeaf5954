// Stand-in for the Unity engine's Animator: plays nothing; records what it is told ("SetTrigger x", "SetBool x=true") in calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized]
        public List<string> calls = new List<string>();

        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            calls.Add("SetTrigger " + name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            calls.Add("SetBool " + name + "=" + (value ? "true" : "false"));
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }
}
