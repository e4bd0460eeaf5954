// Stand-in for the Unity engine's Animator: plays nothing; records what it is told ("SetTrigger x", "SetBool x=true") in calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized]
        public List<string> calls = new List<string>();

        public void SetTrigger(string name)
        {
            calls.Add("SetTrigger " + name);
        }

        public void SetBool(string name, bool value)
        {
            calls.Add("SetBool " + name + "=" + (value ? "true" : "false"));
        }
    }
}
