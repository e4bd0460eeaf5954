// Stand-in for the Unity engine's Collider: a shape that Physics casts and the host's trigger and collision reports use.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>
        /// The world box; a plain Collider has no size.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
}
