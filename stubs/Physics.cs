// Stand-in for the Unity engine's physics: box colliders around their object's position, rays
// that hit the nearest enabled collider, and trigger calls when two colliders start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// Unity's BoxCollider has a center and turns and scales with its transform, but this box
        /// is axis-aligned, centred on the position and sized only by size.
        /// </summary>
        internal Vector3 min => transform.position - size / 2;
        internal Vector3 max => transform.position + size / 2;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly HashSet<(BoxCollider, BoxCollider)> Touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Live() =>
            Engine.Objects.SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.live).ToList();

        /// <summary>The nearest enabled collider of an active object along the ray; a box that
        /// holds the ray's origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
            foreach (var box in Live())
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 min = box.min, max = box.max;
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int a = 0; a < 3; a++)
                {
                    if (Math.Abs(dir[a]) < 1e-9f)
                    {
                        if (o[a] < lo[a] || o[a] > hi[a]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo[a] - o[a]) / dir[a], t2 = (hi[a] - o[a]) / dir[a];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || near < 0 || near > maxDistance || (hitInfo.collider != null && near >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { collider = box, distance = near };
            }
            return hitInfo.collider != null;
        }

        static bool Overlap(BoxCollider a, BoxCollider b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        /// <summary>Each pair that starts to overlap gets OnTriggerEnter on both objects' scripts.</summary>
        internal static void Step()
        {
            // Unity sends OnTriggerEnter only when a collider is a trigger and a rigidbody is
            // involved, and it also sends stay and exit calls, but this stub fires enter on any
            // new overlap and sends nothing else.
            var boxes = Live();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var pair = (boxes[i], boxes[j]);
                    if (!Overlap(boxes[i], boxes[j])) continue;
                    now.Add(pair);
                    if (Touching.Contains(pair)) continue;
                    Send(boxes[i], boxes[j]);
                    Send(boxes[j], boxes[i]);
                }
            Touching.Clear();
            Touching.UnionWith(now);
        }

        static void Send(BoxCollider to, BoxCollider other)
        {
            if (!to.live || !other.live) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, "OnTriggerEnter", other);
        }
    }
}
