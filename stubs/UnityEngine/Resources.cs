// Stand-in for the Unity engine's Resources: an asset is loaded by its path under the project's
// Resources folder, copied next to the program (blank placeholder files; the type names the asset).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        /// <summary>The same asset for the same path and type; null when no file has that path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue((path, typeof(T)), out var asset)) return (T)asset;
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Length == 0) return null;
            asset = (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            return (T)(loaded[(path, typeof(T))] = asset);
        }
    }
}
