// Stands in for the Unity engine: PlayerPrefs, kept as JSON in PlayerPrefs.json in PlayerPrefs.Folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string folder = Directory.GetCurrentDirectory();
        static Dictionary<string, string> values = Read();

        /// <summary>Where PlayerPrefs.json lives (the stand-in's own member; default the working folder).
        /// Assigning it reloads from the new folder.</summary>
        public static string Folder
        {
            get { return folder; }
            set
            {
                folder = value;
                values = Read();
            }
        }

        static string FilePath => Path.Combine(folder, "PlayerPrefs.json");

        static Dictionary<string, string> Read() =>
            File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";

        /// <summary>Written to the file at once.</summary>
        public static void SetString(string key, string value)
        {
            values[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
