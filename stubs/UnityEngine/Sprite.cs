// Stand-in for the Unity engine's Sprite: only a named asset here.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
