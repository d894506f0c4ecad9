// Stand-in for Facepunch.Steamworks (not available here): a small working replacement keeping Steam Cloud files and achievements in local files.
namespace Facepunch.Steamworks
{
    public static class Config
    {
        // Nothing to set up for local files.
        public static void ForUnity(string platform)
        {
        }
    }
}
