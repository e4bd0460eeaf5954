// Stand-in for the Unity engine's Physics: casts against the active BoxColliders of the scene, taken as axis-aligned boxes (rotation ignored).
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(origin, direction, 0, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(ray.origin, ray.direction, 0, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>
        /// Taken as a ray against the boxes grown by radius.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, radius, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        /// <summary>
        /// The nearest box the ray enters within maxDistance on a layer in layerMask. Triggers count only with
        /// QueryTriggerInteraction.Collide; a box holding the origin is not hit, as in Unity.
        /// </summary>
        static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            bool found = false;
            foreach (GameObject go in GameObject.all)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    BoxCollider box = c as BoxCollider;
                    // Unlike Unity, this stub also skips triggers for
                    // QueryTriggerInteraction.UseGlobal, so SphereCast and a UseGlobal Raycast
                    // never hit them. Unity resolves UseGlobal through Physics.queriesHitTriggers,
                    // which is true by default. The stub also never checks whether the collider
                    // component itself is enabled, whereas Unity ignores disabled colliders.
                    if (box is null || (box.isTrigger && query != QueryTriggerInteraction.Collide)) continue;
                    Bounds b = box.bounds;
                    Vector3 bmin = b.min, bmax = b.max;
                    float[] min = { bmin.x - radius, bmin.y - radius, bmin.z - radius }, max = { bmax.x + radius, bmax.y + radius, bmax.z + radius };
                    float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                    int axis = -1;
                    for (int i = 0; i < 3; i++)
                    {
                        if (d[i] == 0)
                        {
                            if (o[i] < min[i] || o[i] > max[i]) exit = float.NegativeInfinity;
                            continue;
                        }
                        float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                        if (t1 > t2)
                        {
                            float t = t1;
                            t1 = t2;
                            t2 = t;
                        }
                        if (t1 > enter)
                        {
                            enter = t1;
                            axis = i;
                        }
                        exit = System.Math.Min(exit, t2);
                    }
                    if (axis < 0 || enter > exit || enter < 0 || enter > maxDistance || (found && enter >= hitInfo.distance))
                    {
                        continue;
                    }
                    float[] n = new float[3];
                    n[axis] = d[axis] > 0 ? -1 : 1;
                    Vector3 normal = new Vector3(n[0], n[1], n[2]);
                    found = true;
                    hitInfo.distance = enter;
                    hitInfo.normal = normal;
                    hitInfo.point = origin + direction * enter - normal * radius;
                    hitInfo.collider = box;
                }
            }
            return found;
        }
    }
}
