// Stand-in for the Unity engine's CreateAssetMenuAttribute: an editor menu entry that creates the ScriptableObject asset.
namespace UnityEngine
{
    public sealed class CreateAssetMenuAttribute : System.Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
