// Stand-in for the Unity engine's ExecuteInEditMode: the script also runs in the editor; no effect here.
namespace UnityEngine
{
    public sealed class ExecuteInEditMode : System.Attribute
    {
    }
}
