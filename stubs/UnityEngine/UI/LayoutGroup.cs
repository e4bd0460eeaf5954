// Stand-in for the Unity engine's UI LayoutGroup: arranges its children in the UI; here a plain component.
namespace UnityEngine.UI
{
    public class LayoutGroup : MonoBehaviour
    {
    }
}
