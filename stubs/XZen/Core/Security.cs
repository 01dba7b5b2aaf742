// Stand-in for the maker's XZen.Core.Security (not served). SecurityManager is no working decoder: it
// hands the text back as it is, so the online update stays behind the licence secret. FXCOPY copies a
// folder with all that it holds.
using System.IO;

namespace XZen.Core.Security
{
    public class SecurityManager
    {
        public SecurityManager(string secret)
        {
        }

        public string Decrypt(string text)
        {
            return text;
        }
    }

    public static class FXCOPY
    {
        public static int COPY(string from, string to)
        {
            int count = 0;
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
                count++;
            }
            foreach (var folder in Directory.GetDirectories(from))
                count += COPY(folder, Path.Combine(to, Path.GetFileName(folder)));
            return count;
        }
    }
}
