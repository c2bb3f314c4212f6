// Finds the game's data/ folder: $GAME_DATA_DIR if set, else the first folder above the working directory (then above
// AppContext.BaseDirectory) that holds both Game.sln and data/; its data/ is the answer. Null when none is found.
using System;
using System.IO;

namespace UnityEngine
{
    internal static class DataFolder
    {
        internal static string Locate()
        {
            string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
            return WalkUp(Environment.CurrentDirectory) ?? WalkUp(AppContext.BaseDirectory);
        }
        static string WalkUp(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string data = Path.Combine(d.FullName, "data");
                if (File.Exists(Path.Combine(d.FullName, "Game.sln")) && Directory.Exists(data)) return data;
            }
            return null;
        }

        // data/<path> with the first extension that exists (.txt, .csv, .bytes, .json), or null.
        internal static string FindFile(string path)
        {
            string root = EngineLoop.DataPath;
            if (root == null || string.IsNullOrEmpty(path)) return null;
            string baseName = Path.Combine(root, path.Replace('\\', '/').TrimStart('/'));
            foreach (string ext in new[] { ".txt", ".csv", ".bytes", ".json" })
                if (File.Exists(baseName + ext)) return baseName + ext;
            return null;
        }
    }
}
