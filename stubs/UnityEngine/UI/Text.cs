// Stand-in for the Unity engine's UI Text: shows a string.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
