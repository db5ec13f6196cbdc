// Stand-in for Unity's engine: asset bundles. No bundle ships with the repo and the stand-in can't read Unity's
// bundle format, so opening a bundle gives null (as Unity does for a file it can't open), and the requests
// complete at once with nothing. A bundle in this stand-in's plain form opens: a text file whose lines are
// "asset name<TAB>ScriptableObject class<TAB>its serialized fields as JSON" (LoadAsset reads that asset).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            if (path != null && path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = path.Substring("file://".Length);
            var bundle = new AssetBundle();
            if (path != null && File.Exists(path))
                foreach (var line in File.ReadAllLines(path))
                {
                    var cols = line.Split(new[] { '\t' }, 3);
                    if (cols.Length != 3 || !cols[2].TrimStart().StartsWith("{")) { bundle.m_assets.Clear(); break; }
                    bundle.m_assets[cols[0]] = cols;
                }
            if (bundle.m_assets.Count > 0) { bundle.name = Path.GetFileName(path); return bundle; }
            Debug.LogWarning("Unable to open archive file: " + path);
            return null;
        }

        readonly Dictionary<string, string[]> m_assets = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            request.Complete();
            return request;
        }

        public Object LoadAsset(string name, Type type)
        {
            string[] cols;
            if (name == null || !m_assets.TryGetValue(name, out cols)) return null;
            var t = Resources.FindType(cols[1]);
            if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t) || !type.IsAssignableFrom(t)) return null;
            var so = ScriptableObject.CreateInstance(t);
            JsonUtility.FromJsonOverwrite(cols[2], so);
            so.name = cols[0];
            return so;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest { m_asset = LoadAsset(name, type) };
            request.Complete();
            return request;
        }

        public void Unload(bool unloadAllLoadedObjects) { }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : ResourceRequest
    {
    }
}
