// Stand-in for the Unity engine (not Unity's code): 2D physics queries on box colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Vector2 point { get; internal set; }

        public float distance { get; internal set; }

        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class LayerMask
    {
        private static readonly string[] BuiltinLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>
        /// Only the built-in layers are known, so a layer name set up in the project gives -1 here,
        /// unlike the engine.
        /// </summary>
        public static int NameToLayer(string layerName) => System.Array.IndexOf(BuiltinLayers, layerName);
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> Colliders() =>
            Engine.SceneObjects().SelectMany(go => go.components.OfType<Collider2D>());

        /// <summary>
        /// Takes no layer mask and tests every layer, while the engine's default mask leaves out
        /// Ignore Raycast.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c =>
            {
                var b = c.bounds;
                var closest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                return (closest - point).magnitude <= radius;
            }).ToArray();

        /// <summary>The nearest collider on the layers of layerMask that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D { distance = float.MaxValue };
            var d = direction.normalized;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var b = c.bounds;
                float near = 0, far = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far)
                    || near >= hit.distance)
                {
                    continue;
                }
                hit = new RaycastHit2D { collider = c, distance = near, point = origin + d * near };
            }
            return hit.collider == null ? default(RaycastHit2D) : hit;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
            return near <= far;
        }
    }
}
