// Stand-in for the Unity engine's PropertyAttribute: base of the attributes that change how the inspector draws a field.
namespace UnityEngine
{
    public abstract class PropertyAttribute : System.Attribute
    {
    }
}
