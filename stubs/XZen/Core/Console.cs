// Stand-in for the maker's XZen.Core logging (not served): a console that writes to the debug
// output, and to a file when its LogSetting asks for one.
using System;
using System.Diagnostics;
using System.IO;

namespace XZen.Core
{
    public class LogSetting
    {
        public int Verbose { get; set; }
        public int File { get; set; }
        public string FullFileName { get; set; }

        /// <summary>A file of the day in the given folder.</summary>
        public static string CreateFileName(string folder)
        {
            return Path.Combine(folder, $"log-{DateTime.Now:yyyyMMdd}.txt");
        }
    }
}

namespace XZen.Core.Diagnostic
{
    public static class Console
    {
        private static LogSetting setting = new LogSetting { Verbose = 1 };
        private static readonly object fileLock = new object();

        public static void Configure(LogSetting logSetting)
        {
            setting = logSetting;
        }

        public static void WriteLine(string text)
        {
            Log(text, EventLogEntryType.Information);
        }

        public static void WriteError(Exception ex, bool persistOut = false)
        {
            Log(ex.ToString(), EventLogEntryType.Error, persistOut);
        }

        public static void Log(string text, EventLogEntryType type, bool persistOut = false)
        {
            string line = $"{DateTime.Now:O} {type}: {text}";
            if (setting.Verbose > 0)
                Debug.WriteLine(line);
            if ((setting.File > 0 || persistOut) && !string.IsNullOrEmpty(setting.FullFileName))
            {
                lock (fileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(setting.FullFileName)));
                    System.IO.File.AppendAllText(setting.FullFileName, line + Environment.NewLine);
                }
            }
        }
    }
}
