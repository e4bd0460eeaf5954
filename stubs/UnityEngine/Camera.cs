// Stand-in for the Unity engine's Camera: renders nothing; keeps its target texture.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }
}
