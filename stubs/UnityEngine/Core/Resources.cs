// Stand-in for UnityEngine's Resources (engine not rebuilt): nothing to unload
namespace UnityEngine
{
    public static partial class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }
}
