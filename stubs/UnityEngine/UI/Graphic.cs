// Stand-in for the Unity engine's UI Graphic: base of the UI elements that draw (nothing is drawn here).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
