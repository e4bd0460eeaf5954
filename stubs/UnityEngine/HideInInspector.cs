// Stand-in for the Unity engine's HideInInspector: the field is saved but not shown in the inspector.
namespace UnityEngine
{
    public sealed class HideInInspector : System.Attribute
    {
    }
}
