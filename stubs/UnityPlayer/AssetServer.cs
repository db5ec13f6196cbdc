// Stand-in for the asset server (RAMS), a host: the content it serves is the folder AssetServer/rams beside the
// player (stubs/UnityPlayer/AssetServer/rams): the resource cache's manifest bundle in the Unity stand-in's plain
// text form and the downloaded config files. The engine downloads that content into the app's data folder,
// persistentDataPath/rams/, where the app looks for it; a file already there is not downloaded again.
using System;
using System.IO;
using UnityEngine;

namespace UnityPlayer
{
    public static class AssetServer
    {
        static string Served { get { return Path.Combine(AppContext.BaseDirectory, "AssetServer", "rams"); } }

        /// <summary>Downloads into persistentDataPath/rams/ each served file that is not there yet.</summary>
        public static void Download()
        {
            string downloads = Path.Combine(Application.persistentDataPath, "rams");
            foreach (var file in Directory.GetFiles(Served, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(downloads, Path.GetRelativePath(Served, file));
                if (File.Exists(target)) continue;
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
