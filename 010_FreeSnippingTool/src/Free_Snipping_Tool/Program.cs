using System;
using System.Collections.Generic;
using System.IO;

namespace Free_Snipping_Tool
{
    /// <summary>
    /// The program's settings file and folders. The INI file sits in the user's application data
    /// folder; a missing file or key reads as the default given.
    /// </summary>
    public static class Program
    {
        public static readonly string AppFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Free Snipping Tool");

        public static IniFile MyIni = new IniFile(Path.Combine(AppFolder, "settings.ini"));

        public static string DesktopLocation = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
    }

    public static class FSTGlobals
    {
        /// <summary>
        /// Set once the user exits, so failures of uploads still running are not shown any more.
        /// </summary>
        public static bool appIsShuttingDown = false;
    }

    /// <summary>
    /// Reads an INI file: [Section] lines, then key=value lines; ; and # start comments.
    /// </summary>
    public class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public string ReadString(string section, string key, string defaultValue = "")
        {
            if (!File.Exists(path))
                return defaultValue;
            string current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                    continue;
                if (line[0] == '[' && line.EndsWith("]"))
                    current = line.Substring(1, line.Length - 2).Trim();
                else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        return line.Substring(eq + 1).Trim();
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// true, yes, on and 1 read as true; false, no, off and 0 as false; anything else as the
        /// default.
        /// </summary>
        public bool ReadBoolean(string section, string key, bool defaultValue = false)
        {
            switch (ReadString(section, key, "").ToLowerInvariant())
            {
                case "true": case "yes": case "on": case "1": return true;
                case "false": case "no": case "off": case "0": return false;
                default: return defaultValue;
            }
        }
    }
}
