// Stand-in for the Unity engine's Ray: an origin and a direction (kept normalized, as in Unity).
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 directionValue;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            directionValue = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction
        {
            get { return directionValue; }
            set { directionValue = value.normalized; }
        }
    }
}
