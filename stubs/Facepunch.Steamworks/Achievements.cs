// Stand-in for Facepunch.Steamworks (not available here): a small working replacement keeping Steam Cloud files and achievements in local files.
using System.Collections.Generic;
using System.IO;

namespace Facepunch.Steamworks
{
    public class Achievement
    {
        public string Id { get; private set; }
        public bool State { get; internal set; }

        internal Achievement(string id, bool state)
        {
            Id = id;
            State = state;
        }
    }

    // Every achievement it knows (read from the file, triggered or reset), kept in "achievements.txt" in the
    // steam_remote folder, one line per id: "ID 1" unlocked, "ID 0" locked.
    public class Achievements
    {
        internal const string FileName = "achievements.txt";

        private readonly List<Achievement> known = new List<Achievement>();

        internal Achievements()
        {
            string path = Path.Combine(Client.Folder(), FileName);
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Trim().Split(' ');
                if (parts.Length == 2 && parts[0] != "")
                    get(parts[0]).State = parts[1] == "1";
            }
        }

        public Achievement[] All
        {
            get { return known.ToArray(); }
        }

        // Unlocks; with apply the state is stored at once (as StoreStats does).
        public bool Trigger(string id, bool apply = true)
        {
            get(id).State = true;
            if (apply)
                store();
            // Any id is added and accepted, while Steam itself rejects achievement names not set
            // up for the app.
            return true;
        }

        // Locks again; stored by the next StoreStats.
        public bool Reset(string id)
        {
            get(id).State = false;
            return true;
        }

        internal void store()
        {
            List<string> lines = new List<string>();
            foreach (Achievement a in known)
                lines.Add(a.Id + " " + (a.State ? "1" : "0"));
            File.WriteAllLines(Path.Combine(Client.Folder(), FileName), lines);
        }

        private Achievement get(string id)
        {
            foreach (Achievement a in known)
                if (a.Id == id)
                    return a;
            Achievement added = new Achievement(id, false);
            known.Add(added);
            return added;
        }
    }
}
