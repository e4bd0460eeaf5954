// Stand-in for the Unity engine's RectTransform: the Transform of a UI object, with its size.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
