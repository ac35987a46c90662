// Stands in for the Unity engine: Resources.Load (text assets from the Resources folder beside the program,
// other assets from what the host registered) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>
        /// A TextAsset from &lt;AppContext.BaseDirectory&gt;/Resources/&lt;path&gt;.json; else the asset registered under
        /// path if it is a T; else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            return registered.TryGetValue(path, out Object asset) ? asset as T : null;
        }

        /// <summary>
        /// Makes asset loadable under path (the stand-in's own member); a GameObject is taken out of the
        /// scene as by Engine.ToPrefab.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Engine.ToPrefab(go);
            registered[path] = asset;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }
}
