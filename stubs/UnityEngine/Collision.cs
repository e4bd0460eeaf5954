// Stand-in for the Unity engine's Collision: the other side of a contact, as the host reports it.
namespace UnityEngine
{
    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }

        public GameObject gameObject { get { return collider.gameObject; } }

        public Transform transform { get { return collider.transform; } }
    }
}
