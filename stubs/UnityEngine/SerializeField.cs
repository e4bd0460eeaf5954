// Stand-in for the Unity engine's SerializeField: a non-public field that is saved (and copied by Instantiate).
namespace UnityEngine
{
    public sealed class SerializeField : System.Attribute
    {
    }
}
