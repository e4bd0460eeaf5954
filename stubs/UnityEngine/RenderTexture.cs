// Stand-in for the Unity engine's RenderTexture: a texture a Camera renders into (nothing is rendered here).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }
}
