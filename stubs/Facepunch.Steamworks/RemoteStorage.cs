// Stand-in for Facepunch.Steamworks (not available here): a small working replacement keeping Steam Cloud files and achievements in local files.
using System.IO;
using System.Text;

namespace Facepunch.Steamworks
{
    public class RemoteStorage
    {
        internal RemoteStorage()
        {
        }

        public bool FileExists(string path)
        {
            return File.Exists(Path.Combine(Client.Folder(), path));
        }

        // Creates the file empty.
        public void CreateFile(string path)
        {
            File.WriteAllText(Path.Combine(Client.Folder(), path), "", new UTF8Encoding(false));
        }

        // The file's text, or null when there is no such file.
        public string ReadString(string path)
        {
            string full = Path.Combine(Client.Folder(), path);
            return File.Exists(full) ? File.ReadAllText(full, Encoding.UTF8) : null;
        }

        public bool WriteString(string path, string text)
        {
            File.WriteAllText(Path.Combine(Client.Folder(), path), text, new UTF8Encoding(false));
            return true;
        }
    }
}
