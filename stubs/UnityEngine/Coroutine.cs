// Stand-in for the Unity engine's Coroutine: the handle StartCoroutine returns and StopCoroutine takes.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal bool done;
        internal int frame;
        internal decimal resumeTime;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }
    }
}
