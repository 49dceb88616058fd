// Stand-in for the Unity engine (no registry serves it): the data folder, PlayerPrefs and the inspector's attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder that DOLLWAR_DATA names, else one under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("DOLLWAR_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dollwar");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>Kept in the file prefs in the data folder, a key and its value a line.</summary>
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "prefs"); } }

        static Dictionary<string, string> Read()
        {
            return System.IO.File.Exists(File)
                ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        /// <summary>
        /// Every set reads and rewrites the whole prefs file at once, unlike Unity, which keeps
        /// PlayerPrefs changes in memory and writes them, on quit or on PlayerPrefs.Save, to a
        /// platform store such as the Windows registry.
        /// </summary>
        static void Write(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue) { return int.Parse(GetString(key, defaultValue.ToString())); }
        public static void SetInt(string key, int value) { Write(key, value.ToString()); }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value) { Write(key, value); }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;

        public RequireComponent(Type type) { this.type = type; }
    }
}
