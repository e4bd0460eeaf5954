// Stand-in for the Unity engine's Texture: an image asset with a size; no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }
}
