// Stand-in for UnityEngine's Collider2D (engine not rebuilt): base of the 2D shapes that Physics2D queries.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;

        // World axis-aligned box around the shape; z is the object's z and size.z is 0.
        public abstract Bounds bounds { get; }

        // World centre of the shape: position + rotation * (offset scaled by lossyScale).
        internal Vector2 WorldCenter()
        {
            Transform t = transform;
            return (Vector2)(t.position + t.rotation * Vector3.Scale(offset, t.lossyScale));
        }

        // First contact along a ray, with the shape grown by 'inflate' (a swept circle's radius).
        // dx, dy is a unit direction or zero; inside (touching included) gives t = 0.
        internal abstract bool Cast(double ox, double oy, double dx, double dy, double inflate,
            out double t, out double nx, out double ny);

        // Touching counts as overlapping.
        internal abstract bool OverlapsBox(double cx, double cy, double hx, double hy, double cos, double sin);

        // --- shared geometry helpers ---

        // Closed segment of a ray inside a centred axis-aligned box: entry time and entry normal.
        internal static bool CastLocalBox(double ox, double oy, double dx, double dy, double hx, double hy,
            out double t, out double nx, out double ny)
        {
            t = 0; nx = 0; ny = 0;
            if (hx < 0 || hy < 0) return false;
            if (Math.Abs(ox) <= hx && Math.Abs(oy) <= hy) { nx = -dx; ny = -dy; return true; }
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            double enx = 0, eny = 0;
            if (dx == 0) { if (Math.Abs(ox) > hx) return false; }
            else
            {
                double t1 = (-hx - ox) / dx, t2 = (hx - ox) / dx;
                double s = -1;
                if (t1 > t2) { double k = t1; t1 = t2; t2 = k; s = 1; }
                if (t1 > tmin) { tmin = t1; enx = s; eny = 0; }
                if (t2 < tmax) tmax = t2;
            }
            if (dy == 0) { if (Math.Abs(oy) > hy) return false; }
            else
            {
                double t1 = (-hy - oy) / dy, t2 = (hy - oy) / dy;
                double s = -1;
                if (t1 > t2) { double k = t1; t1 = t2; t2 = k; s = 1; }
                if (t1 > tmin) { tmin = t1; enx = 0; eny = s; }
                if (t2 < tmax) tmax = t2;
            }
            if (tmin > tmax || tmax < 0 || double.IsInfinity(tmin)) return false;
            t = Math.Max(0, tmin); nx = enx; ny = eny;
            return true;
        }

        // Ray against a closed circle.
        internal static bool CastCircle(double ox, double oy, double dx, double dy, double cx, double cy, double r,
            out double t, out double nx, out double ny)
        {
            t = 0; nx = 0; ny = 0;
            double px = ox - cx, py = oy - cy;
            double c = px * px + py * py - r * r;
            if (c <= 0) { nx = -dx; ny = -dy; return true; }
            double b = px * dx + py * dy;
            if (b >= 0 || (dx == 0 && dy == 0)) return false;   // moving away or not moving
            double disc = b * b - c;
            if (disc < 0) return false;
            t = Math.Max(0, -b - Math.Sqrt(disc));
            double hx = px + dx * t, hy = py + dy * t;
            double len = Math.Sqrt(hx * hx + hy * hy);
            if (len > 0) { nx = hx / len; ny = hy / len; }
            return true;
        }
    }
}
