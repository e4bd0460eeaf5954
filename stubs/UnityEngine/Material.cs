// Stand-in for the Unity engine's Material: only a named asset here.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
