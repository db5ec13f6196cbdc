using Cyvavio.Core.UI.Components;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// What the cache does for the screens offline: with no downloaded manifest the cache stays uninitialized,
    /// and an OverdriveImage given a sprite key gets the cache's not-in-manifest placeholder (a blank sprite).
    /// </summary>
    public class ResourceCacheTests : PlayerTest
    {
        [Fact]
        public void SpriteKeyNotInManifestShowsTheNotFoundPlaceholder()
        {
            ThemeSystem.Create(); // the cache picks theme variants
            // The boot scene's cache object, on a machine with nothing downloaded.
            var appData = Application.persistentDataPath;
            Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x"));
            var cache = new GameObject("ResourceCache").AddComponent<ResourceCache>();
            FrameLoop.Run(2);
            Application.persistentDataPath = appData;
            Assert.False(cache.IsInitialized);
            Assert.False(cache.DoesResourceObjectExist("ui/icons/star"));

            var go = new GameObject("Icon");
            go.AddComponent<RectTransform>();
            var image = go.AddComponent<OverdriveImage>();
            image.SetSpriteFromKey("ui/icons/star");

            Assert.NotNull(image.sprite);
            Assert.Equal("FileNotFoundInCacheManifest", image.sprite.name);
        }

        [Fact]
        public void SpriteWhoseBundleIsNotDownloadedAnswersWithoutIt()
        {
            ThemeSystem.Create();
            // The downloaded manifest lists a sprite of the "ui" bundle, which is not downloaded yet.
            var appData = Application.persistentDataPath;
            Application.persistentDataPath = System.IO.Path.GetDirectoryName(TempFile("x"));
            var bundles = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Application.persistentDataPath, "rams", "asset-bundles")).FullName;
            System.IO.File.WriteAllText(System.IO.Path.Combine(bundles, "resourcecachemanifest"),
                "ResourceCacheManifest\tResourceCacheManifestScriptableObject\t{\"Assets\": [{\"Key\": \"ui/icons/star\", \"Variants\": [], \"Type\": 3}]}");
            var cache = new GameObject("ResourceCache").AddComponent<ResourceCache>();
            FrameLoop.Run(2);
            Assert.True(cache.IsInitialized);

            var go = new GameObject("Icon");
            go.AddComponent<RectTransform>();
            var image = go.AddComponent<OverdriveImage>();
            image.SetSpriteFromKey("ui/icons/star"); // shows the not-on-disk placeholder, which this manifest lacks too
            Assert.Equal("FileNotFoundInCacheManifest", image.sprite.name);

            bool answered = false;
            cache.LoadAssetAsync<Sprite>("ui/icons/star", (asset, id) => answered = asset == null);
            FrameLoop.Run(2);
            Application.persistentDataPath = appData;
            Assert.True(answered);
        }
    }
}
