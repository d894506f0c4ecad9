// Stand-in for Facepunch.Steamworks (not available here): a small working replacement keeping Steam Cloud files and achievements in local files.
namespace Facepunch.Steamworks
{
    public class Stats
    {
        private readonly Achievements achievements;

        internal Stats(Achievements achievements)
        {
            this.achievements = achievements;
        }

        // Stores every changed achievement to its file.
        public bool StoreStats()
        {
            achievements.store();
            return true;
        }
    }
}
