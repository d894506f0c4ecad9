// Stand-in for UnityEngine's Application and RuntimePlatform (engine not rebuilt)
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        // Env var COLORJUMPER_DATA if set, else <LocalApplicationData>/ColorJumper; the folder is made when read.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("COLORJUMPER_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ColorJumper");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version = "1.06";
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool runInBackground;

        public static void Quit() { Engine.quitRequested = true; }
    }
}
