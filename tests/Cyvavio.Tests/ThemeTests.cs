/*
 * Checks that ThemeSystem.Create loads the current theme and skin, and that a component saved as
 * JSON under the components path is read back on the next Create. Component files are named
 * theme~skin~componentId.json, and the tests build the same names so they can assert on them and
 * delete them. Each test removes its files in finally, so later tests start from the same theme
 * data.
 */
using System.IO;
using Cyvavio.Core.UI.Components;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class ThemeTests : PlayerTest
    {
        [Fact]
        public void ThemeSystemLoadsTheThemeAndASavedSkinnableComponentComesBackFromItsJson()
        {
            ThemeSystem.Create();
            Assert.Equal("overdrive", ThemesJson.GetCurrentTheme().Id);
            Assert.Equal("default", ThemesJson.GetCurrentThemeSkin().Id);
            // The component is absent before the save, so finding it after the second Create
            // proves that it came from the saved file.
            Assert.Null(ThemesJson.GetComponentById("primary_button"));

            // The skinning menu skins a button of the current theme and skin, and saves the theme.
            var button = new ThemesJson.ThemeComponentObj { Id = "primary_button", Type = ThemesJson.ComponentTypes.Button, SkinImageColor = true, ImageColor = new Color(1f, 0.5f, 0f, 1f), SkinFontSize = true, FontSizeOffset = 2 };
            ThemesJson.GetCurrentThemeSkin().Components.Add(button);
            ThemesJson.SaveAll();
            // The test builds this name itself, e.g. overdrive~default~primary_button.json, and it
            // must match what SaveAll writes. Otherwise File.Exists fails and the finally deletes
            // nothing.
            string file = ThemesJson.GetComponentsJsonPath() + "/overdrive~default~primary_button.json";
            try
            {
                Assert.True(File.Exists(file));
                Resources.ClearCache();
                ThemeSystem.Create(); // the next run reads it from Resources

                var loaded = ThemesJson.GetComponentById("primary_button");
                // A different instance with equal values shows that the component was rebuilt from
                // JSON, not kept from the object added above.
                Assert.NotSame(button, loaded);
                Assert.True(loaded.SkinImageColor);
                Assert.Equal(new Color(1f, 0.5f, 0f, 1f), loaded.ImageColor);
                Assert.Equal(2, loaded.FontSizeOffset);
                // Exactly one Button id and no Text ids shows that the lookup filters by the
                // component's Type.
                Assert.Equal(new[] { "primary_button" }, ThemesJson.GetAllComponentIdsByType(ThemesJson.ComponentTypes.Button));
                Assert.Empty(ThemesJson.GetAllComponentIdsByType(ThemesJson.ComponentTypes.Text));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void AComponentSavedForASkinOrThemeNotInTheListsIsLoadedWithIt()
        {
            // The directory is created up front because SaveComponent is called directly here,
            // before any Create or SaveAll.
            Directory.CreateDirectory(ThemesJson.GetComponentsJsonPath());
            // The names are without directory or extension; the finally adds both before deleting.
            var files = new[] { "overdrive~night~night_button", "foxtrot~default~foxtrot_button" };
            try
            {
                ThemesJson.SaveComponent(new ThemesJson.ThemeComponentObj { Id = "night_button", SkinImage = true, ImageResourceKey = "ui/night" }, "overdrive", "night");
                ThemesJson.SaveComponent(new ThemesJson.ThemeComponentObj { Id = "foxtrot_button", SkinImage = true, ImageResourceKey = "ui/fox" }, "foxtrot", "default");
                ThemeSystem.Create();

                // Foxtrot appears after overdrive because only its saved file names it, which is
                // the behaviour the test name describes.
                Assert.Equal(new[] { "overdrive", "foxtrot" }, ThemesJson.GetAllThemeIds());
                // The three-argument lookup addresses theme, skin and component, so it reaches a
                // skin that is not current.
                Assert.Equal("ui/night", ThemesJson.GetComponentById("overdrive", "night", "night_button").ImageResourceKey);
                Assert.Equal("ui/fox", ThemesJson.GetComponentById("foxtrot", "default", "foxtrot_button").ImageResourceKey);
            }
            finally
            {
                foreach (var f in files) File.Delete(ThemesJson.GetComponentsJsonPath() + "/" + f + ".json");
            }
        }
    }
}
