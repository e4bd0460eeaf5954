// Stand-in for the Unity engine's UI Image: shows a sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
