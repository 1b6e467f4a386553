// Stand-in for Unity's Application: the version from the project's settings
// (ProjectSettings/ProjectSettings.asset, shipped beside the build), OpenURL and Quit logged and recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        private const string Key = "bundleVersion:";

        /// <summary>The calls made ("OpenURL url", "Quit"), for the host; cleared by Engine.Reset.</summary>
        public static readonly List<string> calls = new List<string>();

        public static string version { get; } = File
            .ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "ProjectSettings.asset"))
            .Select(l => l.Trim()).First(l => l.StartsWith(Key)).Substring(Key.Length).Trim();

        public static void OpenURL(string url) => Record("OpenURL " + url);

        public static void Quit() => Record("Quit");

        private static void Record(string call)
        {
            Debug.Log("Application." + call);
            calls.Add(call);
        }
    }
}
