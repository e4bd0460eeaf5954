// Stand-in for the Unity engine's AudioClip: only a named asset here.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
