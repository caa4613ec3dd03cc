// Stand-in for the game engine (Unity): box colliders, trigger enter and exit messages, raycasts,
// and the camera's screen-to-ray projection. Boxes are taken axis-aligned around their rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_IsTrigger;
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        internal virtual void WorldBounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(m_Center), half = Vector3.Scale(transform.lossyScale, m_Size) / 2f;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
            var extent = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - extent;
            max = c + extent;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        private static List<Collider> LiveColliders()
        {
            return Engine.LiveObjects().SelectMany(go => go.m_Components.OfType<Collider>()).ToList();
        }

        /// <summary>OnTriggerEnter and OnTriggerExit, to both objects, when a trigger's box starts or
        /// stops overlapping another active collider's.</summary>
        internal static void Step()
        {
            List<Collider> all = LiveColliders();
            var now = new HashSet<(Collider, Collider)>();
            // Trigger messages go out here for any overlapping pair that has a trigger, while the
            // engine also needs a Rigidbody on at least one of the two objects before it sends
            // them.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && Overlap(all[i], all[j]))
                        now.Add((all[i], all[j]));
            foreach (var pair in now.Where(p => !s_Touching.Contains(p)).ToList()) Send(pair, "OnTriggerEnter");
            foreach (var pair in s_Touching.Where(p => !now.Contains(p) && p.Item1.gameObject.IsLive && p.Item2.gameObject.IsLive).ToList()) Send(pair, "OnTriggerExit");
            s_Touching = now;
        }

        private static void Send((Collider, Collider) pair, string message)
        {
            pair.Item1.gameObject.SendMessage(message, pair.Item2);
            pair.Item2.gameObject.SendMessage(message, pair.Item1);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            a.WorldBounds(out Vector3 amin, out Vector3 amax);
            b.WorldBounds(out Vector3 bmin, out Vector3 bmax);
            for (int k = 0; k < 3; k++) if (amax[k] <= bmin[k] || bmax[k] <= amin[k]) return false;
            return true;
        }

        /// <summary>The nearest box the ray enters, with the point and the normal of the face hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (Collider c in LiveColliders())
            {
                c.WorldBounds(out Vector3 min, out Vector3 max);
                float tNear = float.MinValue, tFar = float.MaxValue;
                int axis = -1;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = ray.origin[k], d = ray.direction[k];
                    if (Math.Abs(d) < 1e-9f) { miss = o < min[k] || o > max[k]; continue; }
                    float t1 = (min[k] - o) / d, t2 = (max[k] - o) / d;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tNear) { tNear = t1; axis = k; }
                    tFar = Math.Min(tFar, t2);
                    miss = tNear > tFar || tFar < 0;
                }
                if (miss || axis < 0 || tNear < 0 || tNear >= best) continue;
                best = tNear;
                float sign = ray.direction[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit
                {
                    point = ray.origin + ray.direction * tNear,
                    normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0),
                    collider = c
                };
            }
            return best < float.MaxValue;
        }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            // The Camera component's enabled flag is not checked here; the engine's Camera.main
            // skips disabled cameras.
            get { return Engine.LiveObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tanHalf = (float)Math.Tan(m_FieldOfView * Math.PI / 360.0), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2f * pos.x / Screen.width - 1f) * tanHalf * aspect, (2f * pos.y / Screen.height - 1f) * tanHalf, 1f);
            // The ray starts at the camera's position here, while the engine starts it on the
            // camera's near clipping plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
