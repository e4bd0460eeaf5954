// Stand-in for the Unity engine's RaycastHit: what a Physics cast hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }
}
