// Stand-in for Unity's engine: asset bundles. No bundle ships with the repo and the stand-in can't read Unity's
// bundle format, so opening a bundle gives null (as Unity does for a file it can't open), and the requests
// complete at once with nothing.
using System;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            Debug.LogWarning("Unable to open archive file: " + path);
            return null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            request.Complete();
            return request;
        }

        public Object LoadAsset(string name, Type type) { return null; }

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
