// Stand-in for the Unity engine: colliders as axis-aligned boxes, raycasts, layers, and a character
// controller over a flat floor at y = 0. No real physics.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The box's full size, centred on the transform.</summary>
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>Distance along the ray to the box, or -1 when the ray misses it or starts inside it.</summary>
        internal float Intersect(Ray ray)
        {
            Vector3 centre = transform.position;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { centre.x - size.x / 2, centre.y - size.y / 2, centre.z - size.z / 2 };
            float[] max = { centre.x + size.x / 2, centre.y + size.y / 2, centre.z + size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(direction[i]) < 1e-7f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                        return -1;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>Moves the transform; the floor at y = 0 stops it and grounds it.</summary>
        public void Move(Vector3 motion)
        {
            Vector3 target = transform.position + motion;
            isGrounded = target.y <= 0f;
            if (isGrounded)
                target.y = 0f;
            transform.position = target;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider on an active object whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var hits = Host.Objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<Collider>())
                .Where(c => c.enabled)
                .Select(c => (collider: c, distance: c.Intersect(ray)))
                .Where(h => h.distance >= 0 && h.distance <= maxDistance)
                .OrderBy(h => h.distance)
                .ToList();
            if (hits.Count == 0)
                return false;
            hitInfo = new RaycastHit { collider = hits[0].collider, distance = hits[0].distance, point = ray.origin + ray.direction * hits[0].distance };
            return true;
        }
    }
}
