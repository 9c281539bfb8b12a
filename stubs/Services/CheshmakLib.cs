// Stands in for the Cheshmak remote config service (namespace CheshmakMe): values come from a file of
// key=value lines at CheshmakLib.ConfigPath, read at each call; a missing file or key gives the default.
using System.Globalization;
using System.IO;

namespace CheshmakMe
{
    public static class CheshmakLib
    {
        public static string ConfigPath;

        public static int ConfigGetInt(string key, int defaultValue)
        {
            string v = Read(key);
            return int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : defaultValue;
        }

        public static string ConfigGetString(string key, string defaultValue)
        {
            return Read(key) ?? defaultValue;
        }

        static string Read(string key)
        {
            if (string.IsNullOrEmpty(ConfigPath) || !File.Exists(ConfigPath)) return null;
            foreach (string line in File.ReadAllLines(ConfigPath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim() == key) return line.Substring(eq + 1).Trim();
            }
            return null;
        }
    }
}
