using System;
using System.Linq;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>The developer tools: the console var menu's engine vars and the saved-preferences screen.</summary>
    public class DevTests : PlayerTest
    {
        [Fact]
        public void ConsoleVarEditedInTheMenuIsSetToggledAndResetInTheEngine()
        {
            // A row of the menu for one of the engine's vars, as UpdateConsoleVarData makes it.
            var speed = new ConsoleVarMenu.ConsoleVarEntry("DevTest.MaxSpeed", "DevTest", 0, 1000, false, true, true);
            speed._valueString = "420";
            speed.UpdateFromTextField();
            Assert.Equal(420, ConsoleVarMenu.GetVarAsInt64("DevTest.MaxSpeed"));
            Assert.Equal("420", speed._valueString);
            Assert.Equal(420f, speed._sliderValue);
            Assert.False(speed._isDefaultValue);

            var lights = new ConsoleVarMenu.ConsoleVarEntry("DevTest.Lights", "DevTest", 0, 1, true, true, true);
            lights.Toggle();
            Assert.True(ConsoleVarMenu.GetVarAsBool("DevTest.Lights"));

            speed.ResetToDefault();
            Assert.Equal(0, ConsoleVarMenu.GetVarAsInt64("DevTest.MaxSpeed"));
            Assert.True(speed._isDefaultValue);
        }

        static Text Field(Component row, string name)
        {
            return row.GetComponentsInChildren<Text>(true).Single(t => t.name == name);
        }

        [Fact]
        public void SavedPreferencesAreListedAndOneIsDeletedFromItsRow()
        {
            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, 4);
            CyvavioPrefs.DeleteKey(CyvavioPrefs.Prefs.HasEnteredStore);
            var screen = PrefabLoader.Instance.InstantiatePrefab("DevPrefsView_Prefab");
            FrameLoop.Step();

            var list = screen.GetComponent<ListView>();
            Assert.Equal(Enum.GetValues(typeof(CyvavioPrefs.Prefs)).Length, list.Count);
            var visits = (DevPrefsView_ListCell)list.Get((int)CyvavioPrefs.Prefs.OpenPlayVisitCount);
            Assert.Equal("OpenPlayVisitCount", Field(visits, "_PrefNameText").text);
            Assert.Equal("4", Field(visits, "_PrefValueText").text);
            Assert.Equal("no value", Field(list.Get((int)CyvavioPrefs.Prefs.HasEnteredStore), "_PrefValueText").text);

            visits.GetComponentsInChildren<Button>(true).Single(b => b.name == "_DeleteButton").onClick.Invoke();
            Assert.False(CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.OpenPlayVisitCount));
            Assert.Equal("no value", Field(list.Get((int)CyvavioPrefs.Prefs.OpenPlayVisitCount), "_PrefValueText").text);
        }
    }
}
