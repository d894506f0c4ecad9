// Stand-in for UnityEngine's RaycastHit2D (engine not rebuilt): what a 2D query hit; true when it hit something.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        Collider2D m_Collider;
        Vector2 m_Point;
        float m_Distance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            m_Collider = collider; m_Point = point;
            m_Distance = distance;
        }

        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public Vector2 point { get => m_Point; set => m_Point = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }

        public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
    }
}
