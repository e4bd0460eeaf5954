// Stand-in for the Unity engine's UI RawImage: shows a texture.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
