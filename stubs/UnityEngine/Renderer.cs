// Stand-in for the Unity engine's Renderer: draws nothing; keeps its material and its world bounds (set them for a size).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material sharedMaterial;
        public Bounds bounds;
    }
}
