// Stand-in for the Unity engine's QueryTriggerInteraction: whether a Physics cast hits trigger colliders.
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }
}
