// Stand-in for the Unity engine's HeaderAttribute: an inspector heading above a field.
namespace UnityEngine
{
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
