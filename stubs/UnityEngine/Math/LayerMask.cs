// Stand-in for UnityEngine's LayerMask (engine not rebuilt): a bit mask of layers, one bit per layer number.
namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };
    }
}
