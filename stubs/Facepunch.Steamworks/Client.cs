// Stand-in for Facepunch.Steamworks (not available here): a small working replacement keeping Steam Cloud files and achievements in local files.
using System;
using System.IO;

namespace Facepunch.Steamworks
{
    public class Client : IDisposable
    {
        public static Client Instance { get; private set; }

        public readonly RemoteStorage RemoteStorage;
        public readonly Achievements Achievements;
        public readonly Stats Stats;

        /// <summary>
        /// appId is ignored here; the real client starts Steam for that app.
        /// </summary>
        public Client(uint appId)
        {
            RemoteStorage = new RemoteStorage();
            Achievements = new Achievements();
            Stats = new Stats(Achievements);
            Instance = this;
        }

        // Nothing to pump: local files need no callbacks.
        public void Update()
        {
        }

        public void Dispose()
        {
            if (Instance == this)
                Instance = null;
        }

        // The folder that plays Steam Cloud: "steam_remote" under persistentDataPath, created on demand.
        internal static string Folder()
        {
            string folder = Path.Combine(UnityEngine.Application.persistentDataPath, "steam_remote");
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
