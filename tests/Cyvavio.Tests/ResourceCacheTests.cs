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
    }
}
