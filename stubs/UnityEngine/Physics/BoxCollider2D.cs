// Stand-in for UnityEngine's BoxCollider2D (engine not rebuilt): a box from offset and size, scaled and turned by its transform.
using System;

namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        // World centre, half sizes and the box's x axis (cos, sin) in the plane.
        void WorldBox(out double cx, out double cy, out double hx, out double hy, out double cos, out double sin)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector2 c = WorldCenter();
            cx = c.x; cy = c.y;
            hx = Math.Abs((double)size.x * scale.x) * 0.5;
            hy = Math.Abs((double)size.y * scale.y) * 0.5;
            Vector3 ax = t.rotation * Vector3.right;
            double len = Math.Sqrt((double)ax.x * ax.x + (double)ax.y * ax.y);
            if (len < 1e-9) { cos = 1; sin = 0; }
            else { cos = ax.x / len; sin = ax.y / len; }
            if (Math.Abs(sin) < 1e-7) { sin = 0; cos = Math.Sign(cos); }
            else if (Math.Abs(cos) < 1e-7) { cos = 0; sin = Math.Sign(sin); }
        }

        public override Bounds bounds
        {
            get
            {
                WorldBox(out double cx, out double cy, out double hx, out double hy, out double cos, out double sin);
                double ex = Math.Abs(cos) * hx + Math.Abs(sin) * hy;
                double ey = Math.Abs(sin) * hx + Math.Abs(cos) * hy;
                return new Bounds(new Vector3((float)cx, (float)cy, transform.position.z),
                                  new Vector3((float)(ex * 2), (float)(ey * 2), 0f));
            }
        }

        internal override bool Cast(double ox, double oy, double dx, double dy, double inflate,
            out double t, out double nx, out double ny)
        {
            WorldBox(out double cx, out double cy, out double hx, out double hy, out double cos, out double sin);
            // Into the box's own frame.
            double px = ox - cx, py = oy - cy;
            double lx = px * cos + py * sin, ly = -px * sin + py * cos;
            double ldx = dx * cos + dy * sin, ldy = -dx * sin + dy * cos;
            double lnx, lny;
            if (inflate <= 0)
            {
                if (!CastLocalBox(lx, ly, ldx, ldy, hx, hy, out t, out lnx, out lny)) { nx = ny = 0; return false; }
            }
            else
            {
                // Box grown by a circle: two stretched boxes plus four corner circles.
                bool any = false;
                t = double.PositiveInfinity; lnx = lny = 0;
                double a, bx, by;
                if (CastLocalBox(lx, ly, ldx, ldy, hx + inflate, hy, out a, out bx, out by) && a < t) { any = true; t = a; lnx = bx; lny = by; }
                if (CastLocalBox(lx, ly, ldx, ldy, hx, hy + inflate, out a, out bx, out by) && a < t) { any = true; t = a; lnx = bx; lny = by; }
                for (int i = 0; i < 4; i++)
                {
                    double kx = (i & 1) == 0 ? -hx : hx, ky = (i & 2) == 0 ? -hy : hy;
                    if (CastCircle(lx, ly, ldx, ldy, kx, ky, inflate, out a, out bx, out by) && a < t) { any = true; t = a; lnx = bx; lny = by; }
                }
                if (!any) { t = 0; nx = ny = 0; return false; }
            }
            // Normal back to world.
            nx = lnx * cos - lny * sin;
            ny = lnx * sin + lny * cos;
            return true;
        }

        internal override bool OverlapsBox(double qx, double qy, double qhx, double qhy, double qcos, double qsin)
        {
            WorldBox(out double cx, out double cy, out double hx, out double hy, out double cos, out double sin);
            double dx = qx - cx, dy = qy - cy;
            // Separating axes: both axes of both boxes.
            double[] axes = { cos, sin, -sin, cos, qcos, qsin, -qsin, qcos };
            for (int i = 0; i < 8; i += 2)
            {
                double ax = axes[i], ay = axes[i + 1];
                double ra = hx * Math.Abs(cos * ax + sin * ay) + hy * Math.Abs(-sin * ax + cos * ay);
                double rb = qhx * Math.Abs(qcos * ax + qsin * ay) + qhy * Math.Abs(-qsin * ax + qcos * ay);
                if (Math.Abs(dx * ax + dy * ay) > ra + rb) return false;
            }
            return true;
        }
    }
}
