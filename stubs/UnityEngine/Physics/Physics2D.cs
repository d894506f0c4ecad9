// Stand-in for UnityEngine's Physics2D (engine not rebuilt): ray, circle-cast and overlap queries over the enabled
// 2D colliders of live active objects whose layer is in the mask. Queries start inside colliders (distance 0 there).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static List<Collider2D> Candidates(int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c == null || !c.enabled) continue;
                GameObject go = c.gameObject;
                if (!go.activeInHierarchy) continue;
                if ((layerMask & (1 << go.layer)) == 0) continue;
                list.Add(c);
            }
            return list;
        }

        static List<RaycastHit2D> Cast(Vector2 origin, double radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            double len = Math.Sqrt((double)direction.x * direction.x + (double)direction.y * direction.y);
            double dx = len > 0 ? direction.x / len : 0, dy = len > 0 ? direction.y / len : 0;
            double maxDistance = distance < 0 ? 0 : distance;
            foreach (Collider2D c in Candidates(layerMask))
            {
                if (!c.Cast(origin.x, origin.y, dx, dy, radius, out double t, out double nx, out double ny)) continue;
                if (t > maxDistance) continue;
                var centroid = new Vector2((float)(origin.x + dx * t), (float)(origin.y + dy * t));
                Vector2 point = t == 0 ? origin : new Vector2((float)(centroid.x - nx * radius), (float)(centroid.y - ny * radius));
                hits.Add(new RaycastHit2D(c, point, (float)t));
            }
            // Nearest first; equal distances keep creation order (stable sort).
            var sorted = new List<RaycastHit2D>(hits.Count);
            foreach (var h in hits)
            {
                int i = sorted.Count;
                while (i > 0 && sorted[i - 1].distance > h.distance) i--;
                sorted.Insert(i, h);
            }
            return sorted;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = Cast(origin, 0, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, 0, direction, distance, layerMask).ToArray();

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var hits = Cast(origin, Math.Max(0f, radius), direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : default;
        }

        // Colliders touching or inside a box of the given size turned by angle degrees about its centre.
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) =>
            OverlapBoxAll(point, size, angle, DefaultRaycastLayers);

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            double a = angle * Math.PI / 180.0;
            double cos = Math.Cos(a), sin = Math.Sin(a);
            if (angle % 90f == 0f) { cos = Math.Round(cos); sin = Math.Round(sin); }
            double hx = Math.Abs((double)size.x) * 0.5, hy = Math.Abs((double)size.y) * 0.5;
            var result = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask))
                if (c.OverlapsBox(point.x, point.y, hx, hy, cos, sin)) result.Add(c);
            return result.ToArray();
        }
    }
}
