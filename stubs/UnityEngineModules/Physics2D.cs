// Stand-in for the Unity engine's 2D physics module: colliders and the queries the game makes (Raycast, BoxCast,
// BoxCastAll), computed for real over the active and enabled box colliders of the loaded objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;

        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
    }

    public struct RaycastHit2D
    {
        Collider2D m_Collider;
        Vector2 m_Point;
        float m_Distance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            m_Collider = collider;
            m_Point = point;
            m_Distance = distance;
        }

        public Collider2D collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Vector2 point { get { return m_Point; } }
        public float distance { get { return m_Distance; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return First(Cast(origin, Vector2.zero, 0f, direction, distance, layerMask));
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return First(Cast(origin, size, angle, direction, distance, layerMask));
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, size, angle, direction, distance, layerMask).ToArray();
        }

        static RaycastHit2D First(List<RaycastHit2D> hits) { return hits.Count > 0 ? hits[0] : new RaycastHit2D(); }

        // An oriented box: centre, half extents and its two unit axes.
        struct Box
        {
            public Vector2 c, h, ux, uy;

            public Box(Vector2 centre, Vector2 halfSize, float angleDeg)
            {
                float a = angleDeg * Mathf.Deg2Rad;
                c = centre;
                h = new Vector2(Mathf.Abs(halfSize.x), Mathf.Abs(halfSize.y));
                ux = new Vector2(Mathf.Cos(a), Mathf.Sin(a));
                uy = new Vector2(-ux.y, ux.x);
            }

            public float Radius(Vector2 n) { return h.x * Mathf.Abs(Vector2.Dot(ux, n)) + h.y * Mathf.Abs(Vector2.Dot(uy, n)); }

            public Vector2 ClosestPoint(Vector2 p)
            {
                Vector2 d = p - c;
                float x = Mathf.Clamp(Vector2.Dot(d, ux), -h.x, h.x), y = Mathf.Clamp(Vector2.Dot(d, uy), -h.y, h.y);
                return c + ux * x + uy * y;
            }
        }

        // The world box of a collider: its offset and size go through the transform's position, rotation and lossy scale.
        static Box WorldBox(BoxCollider2D col)
        {
            Transform t = col.transform;
            Vector3 scale = t.lossyScale;
            Vector2 centre = t.position + t.rotation * Vector3.Scale(col.offset, scale);
            return new Box(centre, Vector2.Scale(col.size, scale) / 2f, t.eulerAngles.z);
        }

        // Sweeps the cast box (a point when size is zero) along direction for distance and returns every collider it
        // touches, nearest first. A collider the box starts in is hit at distance 0, as the engine does by default.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            Box cast = new Box(origin, size / 2f, angle);
            Vector2 move = direction.sqrMagnitude > 0f ? direction.normalized * distance : Vector2.zero;
            foreach (BoxCollider2D col in Object.FindObjectsOfType(typeof(BoxCollider2D)))
            {
                if (!col.isActiveAndEnabled || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
                Box box = WorldBox(col);
                float enter = 0f, exit = 1f;
                bool miss = false;
                foreach (Vector2 n in new[] { cast.ux, cast.uy, box.ux, box.uy })
                {
                    // Where along the sweep the two projections on this axis overlap.
                    float s = Vector2.Dot(cast.c - box.c, n), v = Vector2.Dot(move, n), r = cast.Radius(n) + box.Radius(n);
                    if (Mathf.Abs(v) < 1e-6f)
                    {
                        if (Mathf.Abs(s) > r) { miss = true; break; }
                        continue;
                    }
                    float t1 = (-r - s) / v, t2 = (r - s) / v;
                    enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                    exit = Mathf.Min(exit, Mathf.Max(t1, t2));
                    if (enter > exit) { miss = true; break; }
                }
                if (miss) continue;
                Vector2 centreAtHit = cast.c + move * enter;
                hits.Add(new RaycastHit2D(col, box.ClosestPoint(centreAtHit), distance * enter));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
    }
}
