// Stand-in for the Unity engine's RangeAttribute: an inspector slider's limits for a number field.
namespace UnityEngine
{
    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
