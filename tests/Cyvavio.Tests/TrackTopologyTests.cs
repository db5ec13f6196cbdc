/*
 * Opens the track-topology test screen, taps its start-piece button and checks which pieces are
 * drawn under the view. It also checks that every drawn image got a sprite. The theme system and a
 * ResourceCache object are set up first, because the images depend on them.
 */
using System.Linq;
using Cyvavio.Core.UI.Components;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class TrackTopologyTests : PlayerTest
    {
        [Fact]
        public void StartPieceTrackIsDrawnAsOneLoopOfPiecesOnTheGrid()
        {
            ThemeSystem.Create(); // the images pick their sprites through the theme's cache
            new GameObject("ResourceCache").AddComponent<ResourceCache>();
            var screen = Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/Dev/TrackTopologyView_Test")).GetComponent<TrackTopologyView_Test>();
            FrameLoop.Step(); // Start hooks the buttons

            UserTap(screen.StartPieceButton); // "BRRSRRE"

            var drawn = screen.View.transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n).ToArray();
            // The child names are sorted before comparing, so the test does not depend on the
            // order in which pieces are added.
            Assert.Equal(new[] { "C1-1-0", "C1-2-0", "C3-1-0", "C3-2-0", "G2-2-0", "S2-1-0" }, drawn);
            // A null sprite here would mean a piece's image found nothing through the theme and
            // resource caches.
            Assert.All(screen.View.GetComponentsInChildren<OverdriveImage>(), i => Assert.NotNull(i.sprite));
        }
    }
}
