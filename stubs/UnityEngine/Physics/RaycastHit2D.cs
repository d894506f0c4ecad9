// Stand-in for UnityEngine's RaycastHit2D (engine not rebuilt): what a 2D query hit; true when it hit something.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        Collider2D m_Collider;
        Vector2 m_Point;
        Vector2 m_Normal;
        Vector2 m_Centroid;
        float m_Distance;
        float m_Fraction;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, Vector2 centroid, float distance, float fraction)
        {
            m_Collider = collider; m_Point = point; m_Normal = normal; m_Centroid = centroid;
            m_Distance = distance; m_Fraction = fraction;
        }

        public Collider2D collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public Vector2 point { get => m_Point; set => m_Point = value; }
        public Vector2 normal { get => m_Normal; set => m_Normal = value; }
        public Vector2 centroid { get => m_Centroid; set => m_Centroid = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }
        public float fraction { get => m_Fraction; set => m_Fraction = value; }

        public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
    }
}
