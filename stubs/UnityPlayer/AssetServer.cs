// Stand-in for the asset server (RAMS), a host: the content it serves is the folder AssetServer/rams beside the
// player (stubs/UnityPlayer/AssetServer/rams): the resource cache's manifest bundle in the Unity stand-in's plain
// text form and the downloaded config files. The engine downloads that content into the app's data folder,
// persistentDataPath/rams/, where the app looks for it; a file already there is not downloaded again. Its content
// packs (AssetServer/projects.json: each pack's name, display name, revision and size) are not downloaded then.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace UnityPlayer
{
    public static class AssetServer
    {
        static string Served { get { return Path.Combine(AppContext.BaseDirectory, "AssetServer", "rams"); } }

        /// <summary>A content pack the server holds, downloaded only when the app asks for it.</summary>
        public class Project
        {
            public string name { get; set; }
            public string displayName { get; set; }
            public long revision { get; set; }
            public long size { get; set; }
        }

        /// <summary>The content packs the server holds (AssetServer/projects.json).</summary>
        public static List<Project> Projects
        {
            get { return JsonSerializer.Deserialize<List<Project>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AssetServer", "projects.json"))); }
        }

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
