// Stand-in for the Unity engine's WaitForSeconds: a coroutine yield that waits scaled game time (Time.time).
namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
