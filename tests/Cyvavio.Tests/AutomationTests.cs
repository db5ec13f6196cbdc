/*
 * Tests the UI automation recorder and player together. They record a button click, a slider drag,
 * a screenshot hash and a text check to a script file, replay it, and read the results log. They
 * also check that a kick-off file in the persistent data folder makes a new Automation play the
 * listed scripts at start. Press and Release drive controls through EventSystem events rather than
 * real input, and FrameLoop advances frames so timed steps can finish.
 */
using System.IO;
using System.Linq;
using Cyvavio.Core.UI.Automation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Cyvavio.Tests
{
    public class AutomationTests : PlayerTest
    {
        // What the input module does on a press: pointer down on the control (which selects it), the button down this frame.
        static void Press(GameObject go)
        {
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            Input.PressMouseButton(0);
            FrameLoop.Step();
        }

        /// <summary>
        /// Sends pointer up and then click, which is the click that fires the button's onClick.
        /// </summary>
        static void Release(GameObject go)
        {
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        [Fact]
        public void RecordsClickDragScreenAndTextThenPlaysThemBackAndVerifies()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var automation = new GameObject("Automation").AddComponent<Automation>();
            var button = new GameObject("Play").AddComponent<Button>();
            var buttonId = button.gameObject.AddComponent<AutomationIdComponent>();
            buttonId.Id = "Play";
            buttonId.InteractableObj = button;
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            var slider = new GameObject("Volume").AddComponent<Slider>();
            var sliderId = slider.gameObject.AddComponent<AutomationValueComponent>();
            sliderId.Id = "Volume";
            sliderId.ValueBasedObj = slider;
            var label = new GameObject("Label").AddComponent<Text>();
            label.text = "Ready";
            string file = TempFile("Login.txt");

            // Recording starts on this call, and every step after it is written to the file until
            // Stop.
            automation.RecordFile(file);
            Assert.True(automation.IsRecording);
            Press(button.gameObject);
            Release(button.gameObject);
            Press(slider.gameObject);
            // The slider is set to a new value on each stepped frame, so the recorded step lists
            // the start value and each frame's value: 0, then 0.5, then 0.8.
            slider.value = 0.5f;
            FrameLoop.Step();
            slider.value = 0.8f;
            FrameLoop.Step();
            Release(slider.gameObject);
            automation.RecordScreen();
            FrameLoop.Run(140); // captured after 1 s, recorded 1 s later; the text check comes after playback's capture and hash (1 s each)
            automation.RecordVerifyObject(label, typeof(TextStep));
            automation.Stop();

            // Each line is "time:step", and the step itself contains colons, so the split is on
            // the first colon only. For example, "0.1:click:Play:0" becomes "click:Play:0".
            var steps = File.ReadAllLines(file).Select(l => l.Split(new[] { ':' }, 2)[1]).ToArray();
            Assert.Equal(4, steps.Length);
            Assert.StartsWith("click:Play:", steps[0]);
            Assert.Equal("value:Volume:0 0.5 0.8", steps[1]);
            // The screen step carries a 32-character lowercase hex hash.
            Assert.Matches("^screen:[0-9a-f]{32}$", steps[2]);
            Assert.Equal("text:Ready", steps[3]);

            // The click count and the slider are reset so any change seen after this point comes
            // from playback.
            clicks = 0;
            slider.value = 0f;
            automation.PlayFile(file);
            // RunUntil returns false if automation is still not idle after 300 frames.
            Assert.True(FrameLoop.RunUntil(() => automation.IsIdle, 300));
            Assert.Equal(1, clicks);
            Assert.Equal(0.8f, slider.value);
            // ChangeExtension with null removes ".txt", so Login.txt gives Login_Results.log
            // beside it.
            var results = File.ReadAllLines(Path.ChangeExtension(file, null) + "_Results.log");
            Assert.Equal(4, results.Length);
            Assert.All(results, r => Assert.StartsWith("RanEvent: True", r));
        }

        [Fact]
        public void NightlySmokeTestPlaysTheListedScriptsAtStartRecordsFailuresAndCleansUp()
        {
            string data = Application.persistentDataPath;
            string cfg = Path.Combine(data, AutomationPlayer.AUTOMATION_KICK_OFF_FILE);
            string dir = Path.Combine(data, "smoke");
            try
            {
                Directory.CreateDirectory(dir);
                // The script has a comment line, a click on an id no object has, and a click on
                // Play. Only the two steps yield results.
                File.WriteAllLines(Path.Combine(dir, "Login.txt"), new[] { "# log in", "0.1:click:Missing:0", "0.1:click:Play:0" });
                // The kick-off file names the script relative to the data folder, followed by a
                // blank line.
                File.WriteAllLines(cfg, new[] { "smoke/Login.txt", "" });
                new GameObject("EventSystem").AddComponent<EventSystem>();
                var button = new GameObject("Play").AddComponent<Button>();
                var buttonId = button.gameObject.AddComponent<AutomationIdComponent>();
                buttonId.Id = "Play";
                buttonId.InteractableObj = button;
                int clicks = 0;
                button.onClick.AddListener(() => clicks++);

                var automation = new GameObject("Automation").AddComponent<Automation>(); // finds the kick-off file and starts
                Assert.False(automation.IsIdle);
                Assert.True(FrameLoop.RunUntil(() => automation.IsIdle, 100));
                FrameLoop.Run(60); // the last step's screenshot

                Assert.Equal(1, clicks);
                var results = File.ReadAllLines(Path.Combine(dir, "Login_Results.log"));
                Assert.Equal(2, results.Length);
                // The click on the missing id is logged as not run, and playback still goes on to
                // the next step.
                Assert.StartsWith("RanEvent: False", results[0]);
                Assert.StartsWith("RanEvent: True", results[1]);
                // One screenshot is saved per step, numbered from 1, in a folder named after the
                // results log.
                Assert.True(File.Exists(Path.Combine(dir, "Login_Results", "StepNumber1.png")));
                Assert.True(File.Exists(Path.Combine(dir, "Login_Results", "StepNumber2.png")));
                Assert.False(File.Exists(cfg)); // the next launch does not start it again
                // The player asks the application to quit once the listed scripts are done.
                Assert.True(Application.quitRequested);
            }
            finally
            {
                // Cleanup runs even when an assertion fails, so a leftover kick-off file cannot
                // start scripts in a later test.
                File.Delete(cfg);
                Directory.Delete(dir, true);
            }
        }
    }
}
