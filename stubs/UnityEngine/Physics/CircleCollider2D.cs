// Stand-in for UnityEngine's CircleCollider2D (engine not rebuilt): a circle from offset and radius, scaled by its transform.
using System;

namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        double WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs((double)s.x), Math.Abs((double)s.y));
        }

        public override Bounds bounds
        {
            get
            {
                Vector2 c = WorldCenter();
                float d = (float)(WorldRadius() * 2);
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(d, d, 0f));
            }
        }

        internal override bool Cast(double ox, double oy, double dx, double dy, double inflate,
            out double t, out double nx, out double ny)
        {
            Vector2 c = WorldCenter();
            return CastCircle(ox, oy, dx, dy, c.x, c.y, WorldRadius() + Math.Max(0, inflate), out t, out nx, out ny);
        }

        internal override bool OverlapsBox(double qx, double qy, double qhx, double qhy, double qcos, double qsin)
        {
            Vector2 c = WorldCenter();
            double x = c.x - qx, y = c.y - qy;
            double lx = x * qcos + y * qsin, ly = -x * qsin + y * qcos;
            double ex = lx - Math.Clamp(lx, -qhx, qhx), ey = ly - Math.Clamp(ly, -qhy, qhy);
            double r = WorldRadius();
            return ex * ex + ey * ey <= r * r;
        }
    }
}
