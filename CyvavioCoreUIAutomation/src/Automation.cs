/*
 * Acts as the scene-persistent entry point for UI automation: one MonoBehaviour owns an
 * AutomationPlayer and an AutomationRecorder, forwards Unity's per-frame Update to both, and
 * exposes their start and done events. PlayFile and RecordFile stop both first, so at most one of
 * them is active after the call. Static members expose the most recently awakened instance so that
 * other classes can reach it. Those classes use it for coroutine-based screenshots and process
 * shutdown, which need a MonoBehaviour to run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Cyvavio.Core.UI.Automation
{
  public class Automation : MonoBehaviour
  {
    /// <summary>
    /// Seconds waited before a screenshot is captured, both here and in the RecordScreen coroutine.
    /// </summary>
    private const int _TIMEWAIT = 1;
    /// <summary>
    /// Seconds waited before the process is killed in KillProcess.
    /// </summary>
    private const int _TIMEWAIT_EXTENDED = 2;

    private HashSet<Button> _CyvavioButtons = new HashSet<Button>();
    private AutomationPlayer _AutomationPlayer = new AutomationPlayer();
    private AutomationRecorder _AutomationRecorder = new AutomationRecorder();
    /// <summary>
    /// Set in Awake; the last instance to awake replaces any earlier one.
    /// </summary>
    private static Automation _AutomationInstance = null;

    public UnityEvent onDoneRecording {
      get { return _AutomationRecorder.onDoneRecording; }
    }

    public UnityEvent onStartRecording {
      get { return _AutomationRecorder.onStartRecording; }
    }

    public UnityEvent onDonePlaying {
      get { return _AutomationPlayer.onDonePlaying; }
    }

    public UnityEvent onStartPlaying {
		get { return _AutomationPlayer.onStartPlaying; }
    }

    public bool IsIdle {
      get { return !_AutomationRecorder.Recording && !_AutomationPlayer.Playing; }
    }

    public bool IsRecording {
      get { return _AutomationRecorder.Recording; }
    }

    public static Automation Instance {
      get { return _AutomationInstance; }
    }

    public static bool HasInstance {
      get { return (_AutomationInstance != null); }
    }

    /// <summary>
    /// DontDestroyOnLoad keeps playback and recording alive across scene loads, and
    /// RegisterSmokeTestFile starts playback right away when the kick-off config exists in
    /// persistentDataPath.
    /// </summary>
    private void Awake() {
      _AutomationInstance = this;
      DontDestroyOnLoad(this);
      _AutomationPlayer.RegisterSmokeTestFile();
    }

    public static void RunPlaybackFileOnStart(string srcFileName) {
      AutomationPlayer.RunPlaybackFileOnStart(srcFileName);
    }

    public static void SaveStartTime() {
      AutomationPlayer.SaveStartTime();
    }

    public static void SaveDuration() {
      AutomationPlayer.SaveDuration();
    }

    public HashSet<Button> CyvavioButtons {
	  get { return _CyvavioButtons;}
    }

    /// <summary>
    /// Each frame the player advances its timed steps, then the recorder polls for new steps to
    /// write.
    /// </summary>
    private void Update() {
      _AutomationPlayer.Update();
      _AutomationRecorder.Update();
    }

    public void Stop() {
      _AutomationPlayer.Stop();
      _AutomationRecorder.Stop();
    }

    public delegate void ClickButtonDelegate();
    public delegate Button SetVisibleDelegate(bool isVisible);
    public void PlayFile(string filePath,uint numPlayTimes = 1, ClickButtonDelegate clickBeforePlay = null, SetVisibleDelegate setVisibleDelegate = null) {
      Stop();
      _AutomationPlayer.PlayFile(filePath, numPlayTimes, clickBeforePlay, setVisibleDelegate);
    }

    public void RecordFile(string filePath) {
      Stop();
      _AutomationRecorder.RecordFile(filePath);
    }

    /// <summary>
    /// A fresh instance is made by reflection, so the fill done by GetObjects or GetText changes no
    /// other step. objType must be an AutomationStep subclass with a parameterless constructor;
    /// otherwise stepType is null and the call throws.
    /// </summary>
    public UnityEngine.Object[] GetObjects(Type objType) {
      AutomationStep stepType = Activator.CreateInstance(objType) as AutomationStep;
      return stepType.GetObjects();
    }

    public string ShortString(UnityEngine.Object obj, Type objType) {
      AutomationStep stepType = Activator.CreateInstance(objType) as AutomationStep;
      return stepType.GetText(obj);
    }

    public void RecordVerifyObject(UnityEngine.Object obj, Type stepType) {
      _AutomationRecorder.RecordVerifyObject(obj, stepType);
    }

    public List<Type> SupportedObjectTypes() {
      return StepBuilder.SupportedObjectTypes;
    }

    /// <summary>
    /// The screenshot target is fixed at ./record.png relative to the working directory, and
    /// ScreenVerify's coroutine does the capture and recording after _TIMEWAIT seconds.
    /// </summary>
    public void RecordScreen(SetVisibleDelegate SetButtonVisible = null) {
      string screenShotPath = "./record.png";
      StartCoroutine(ScreenVerify.Instance.WaitForCaptureScreenAndRecord(_TIMEWAIT, screenShotPath,_AutomationRecorder, SetButtonVisible));
    }

    /// <summary>
    /// Builds folder/StepNumber&lt;n&gt;.png; for example, folder "Login_Results" and step 3 give
    /// "Login_Results/StepNumber3.png".
    /// </summary>
    public void TakeScreenshot(string folderName, int stepNumber) {
      string stepString = "StepNumber" + Convert.ToString(stepNumber);
      StartCoroutine(CaptureScreen(folderName + "/" + stepString + ".png"));
    }

    /// <summary>
    /// Waiting for end of frame after the delay lets the capture run once that frame has finished
    /// rendering.
    /// </summary>
    public System.Collections.IEnumerator CaptureScreen(string screenShotPath) {
      yield return new WaitForSeconds(_TIMEWAIT);
      yield return new WaitForEndOfFrame();
      UnityEngine.Application.CaptureScreenshot(screenShotPath);
    }

    /// <summary>
    /// AutomationPlayer.CleanUp calls this in the Editor, where Application.Quit does not stop play
    /// mode; the kill follows after _TIMEWAIT_EXTENDED seconds.
    /// </summary>
    public void CloseUnity() {
      StartCoroutine(KillProcess());
    }

    public System.Collections.IEnumerator KillProcess() {
      yield return new WaitForSeconds(_TIMEWAIT_EXTENDED);
      yield return new WaitForEndOfFrame();
      Process.GetCurrentProcess().Kill();
    }

  }
}
