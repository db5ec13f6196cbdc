/*
 * Replays recorded step scripts in timed order and logs a pass/fail line per step to a results
 * file beside each script. Each play file is paired by index with a results file, and in nightly
 * mode with a screenshot folder, in parallel lists walked by parallel enumerators that
 * StartNextPlayFile advances together. Update, called each frame by Automation, fires the current
 * step once its delay has elapsed and moves to the next file when a script ends. It repeats the
 * whole list _NumPlayTimes times before raising onDonePlaying. A smoke-test config in
 * persistentDataPath that lists scripts triggers nightly playback on start and a quit afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
namespace Cyvavio.Core.UI.Automation
{
  public class AutomationPlayer
  {
    /// <summary>
    /// Name of the kick-off config: its presence in persistentDataPath at startup starts nightly
    /// playback, and CleanUp deletes it.
    /// </summary>
    public static string AUTOMATION_KICK_OFF_FILE = "SmokeTest.cfg";
    public static string LAUNCH_TIME_FILE = "LaunchTime.dat";
    /// <summary>
    /// Enumerator into _EventList; Current is the next step waiting to fire.
    /// </summary>
    private List<AutomationStep>.Enumerator _CurrentEvent;

    private UnityEvent _OnDonePlaying = new UnityEvent();
    private UnityEvent _OnStartPlaying = new UnityEvent();
    private List<AutomationStep> _EventList = new List<AutomationStep>();
    private List<AutomationFileIO> _PlayFiles = new List<AutomationFileIO>();
    /// <summary>
    /// _PlayFile, _ResultFile and _ResultFolder must stay in step so that one index refers to one
    /// script, its log and its folder.
    /// </summary>
    private List<AutomationFileIO>.Enumerator _PlayFile;
    private List<AutomationFileIO> _ResultsFiles = new List<AutomationFileIO>();
    private List<AutomationFileIO>.Enumerator _ResultFile;
    private List<AutomationFileIO> _ResultsFolders = new List<AutomationFileIO>();
    private List<AutomationFileIO>.Enumerator _ResultFolder;
    /// <summary>
    /// Seconds since the previous step fired or the file started, compared against each step's
    /// Time.
    /// </summary>
    private float _TimePassedSinceLast = 0f;
    private bool _Playing = false;
    private uint _NumPlayTimes = 0;
    private static DateTime _StartTime;
    private Automation.SetVisibleDelegate _SetVisibleDelegate = null;
    /// <summary>
    /// Screenshot index within the current file; reset to 1 when a file ends.
    /// </summary>
    private int stepNumber = 1;

    /// <summary>
    /// Set only by PlayMultiFile; enables per-step screenshot folders.
    /// </summary>
    private bool _IsNightlyAutomation = false;

	public AutomationPlayer() {
    }

    public UnityEvent onDonePlaying {
      get { return _OnDonePlaying; }
      set { _OnDonePlaying = value; }
    }
    public UnityEvent onStartPlaying {
      get { return _OnStartPlaying; }
      set { _OnStartPlaying = value; }
    }

    public bool Playing {
      get { return _Playing; }
    }

    /// <summary>
    /// In nightly mode each non-screen step is followed by a screenshot numbered by stepNumber, and
    /// Automation's coroutine delays the capture itself.
    /// </summary>
    private void PlayUserEvent(AutomationStep userEvent) {
      ScreenVerify.Instance.SetButtonVisible = _SetVisibleDelegate;
      userEvent.InvokeStep();
      if(_IsNightlyAutomation && userEvent.GetType() != typeof(ScreenStep)) {
        _ResultFolder.Current.TakeScreenshot(stepNumber);
          stepNumber++;
      }
    }
    public void Update() {
      if (!_Playing) {
        return;
      }

	  _TimePassedSinceLast += Time.unscaledDeltaTime;

      // At most one step fires per frame. For example, a step with Time 1.5 and frames of 0.5 s
      // fires on the third frame, and the timer then restarts at 0 for the next step's delay.
      if (_CurrentEvent.Current.Time <= _TimePassedSinceLast) {
        PlayUserEvent(_CurrentEvent.Current);
    	bool eventsDone = !_CurrentEvent.MoveNext();

        _TimePassedSinceLast = 0f;

        // No more events, so we are done with this file
        if (eventsDone) {
          stepNumber = 1;
		  // Results are written for every step of the finished file, with the status each got from
		  // InvokeStep.
		  _ResultFile.Current.WriteResults(_EventList);
          // kick off next file after results are written to file
          bool done = StartNextPlayFile();
          // True means another file in the list started. False means the list is exhausted or the
          // next file has no first step, and one pass is counted.
          if (done) {
            return;
          }
          // Example: numPlayTimes 2 with three files plays files 1, 2 and 3, then decrements to 1
          // and rewinds all enumerators. It plays 1, 2 and 3 again and decrements to 0, which ends
          // playback.
          if(--_NumPlayTimes != 0) {
            _PlayFile = _PlayFiles.GetEnumerator();
			_ResultFile = _ResultsFiles.GetEnumerator();
            if(_IsNightlyAutomation) {
              _ResultFolder = _ResultsFolders.GetEnumerator();
            }
            StartNextPlayFile();
          }
          else {
		    _Playing = false;
            _OnDonePlaying.Invoke();
          }
        }
      }
    }

    /// <summary>
    /// Fires onStartPlaying on every call, even when no file remains. Advances the result and
    /// folder enumerators in lockstep with the play file, truncates the new results log, loads its
    /// steps and primes the step enumerator. Playing is set only when a first step exists.
    /// </summary>
    private bool StartNextPlayFile() {
      _OnStartPlaying.Invoke();
      if (!_PlayFile.MoveNext()) {
        return false;
      }
      _ResultFile.MoveNext();
      _ResultFile.Current.Clear();
      if(_IsNightlyAutomation) {
        _ResultFolder.MoveNext();
      }
      _EventList = _PlayFile.Current.ReadFileEvents();
      _CurrentEvent = _EventList.GetEnumerator();
      _CurrentEvent.MoveNext();
      if (_CurrentEvent.Current != null) {
        _Playing = true;
        ResetTime();
        return true;
      }
      return false;
    }

    /// <summary>
    /// Adds to whatever is already listed; Automation.PlayFile calls Stop first, which empties the
    /// lists so only this file plays. clickBeforePlay runs before the first file is loaded.
    /// </summary>
    public void PlayFile(string filePath, uint numPlayTimes = 1, Automation.ClickButtonDelegate clickBeforePlay = null, Automation.SetVisibleDelegate setVisibleDelegate = null) {
      UnityEngine.Debug.Log("AutomationPlayer PlayFile");
      _SetVisibleDelegate = setVisibleDelegate;
      _NumPlayTimes = numPlayTimes;
	  AddFileToList(filePath);
      _PlayFile = _PlayFiles.GetEnumerator();
      _ResultFile = _ResultsFiles.GetEnumerator();
      if (null != clickBeforePlay) {
        clickBeforePlay();
      }
      StartNextPlayFile();
    }

    private void HidePlaybackPanel(string clickBeforePlay) {
      UnityEngine.UI.Button btn = GameObject.Find(clickBeforePlay).GetComponentInChildren<UnityEngine.UI.Button>();
      if (btn) {
        btn.onClick.Invoke();
      }
    }

    /// <summary>
    /// Each non-blank line of the config names a script relative to persistentDataPath.
    /// _IsNightlyAutomation is set before AddFileToList so that the results folders are created and
    /// listed.
    /// </summary>
    public void PlayMultiFile(string filePath) {
      _IsNightlyAutomation = true;
      UnityEngine.Debug.Log("AutomationPlayer PlayMultiFile");
      _NumPlayTimes = 1;
      string[] filelines = File.ReadAllLines(filePath);
      foreach (string s in filelines) {
        if (s.Trim() != "") {
          string path = Application.persistentDataPath + "/" + s;
          AddFileToList(path);
        }
      }

      _PlayFile = _PlayFiles.GetEnumerator();
      _ResultFile = _ResultsFiles.GetEnumerator();
      _ResultFolder = _ResultsFolders.GetEnumerator();
      StartNextPlayFile();
    }

    /// <summary>
    /// Because this invokes onDonePlaying, listeners such as CleanUp, added by
    /// RegisterSmokeTestFile, also run whenever playback is stopped, not only when it ends by
    /// itself.
    /// </summary>
    public void Stop() {
      UnityEngine.Debug.Log("AutomationPlayer, Stop");
      _EventList.Clear();
      _PlayFiles.Clear();
      _ResultsFiles.Clear();
      _ResultsFolders.Clear();
      _TimePassedSinceLast = 0f;
      _Playing = false;
      _OnDonePlaying.Invoke();
    }

    /// <summary>
    /// Derives the results paths from the script path. For example, tests/Login.txt gives
    /// tests/Login_Results.log and, in nightly mode, a folder tests/Login_Results created right
    /// away.
    /// </summary>
    public void AddFileToList(string filePath) {
      AutomationFileIO events = new AutomationFileIO();
      events.Start(filePath);

      AutomationFileIO results = new AutomationFileIO();
      string resultsFileDirectory = Path.GetDirectoryName(filePath);
      string resultsFileName = Path.GetFileNameWithoutExtension(filePath);
      results.Start(Path.Combine(resultsFileDirectory, resultsFileName + "_Results.log"));

      _PlayFiles.Add(events);
      _ResultsFiles.Add(results);
      if(_IsNightlyAutomation) {
        AutomationFileIO resultFolder = new AutomationFileIO();
        resultFolder.Start(Path.Combine(resultsFileDirectory, resultsFileName + "_Results"));
        resultFolder.CreateFolder();
        _ResultsFolders.Add(resultFolder);
      }
    }

    /// <summary>
    /// Installs the config only when none exists, so an existing one is kept, and creates the empty
    /// launch-time file that SaveDuration needs. Playback then starts from RegisterSmokeTestFile
    /// when an Automation instance next awakes.
    /// </summary>
    public static void RunPlaybackFileOnStart(string srcFileName) {
      string smokeTestPath = Application.persistentDataPath + "/" + AUTOMATION_KICK_OFF_FILE;
      UnityEngine.Debug.LogWarning("copying config");
      if(!System.IO.File.Exists(smokeTestPath)) {
        System.IO.File.Copy(srcFileName, smokeTestPath);
      }

      string launchTimePath = Application.persistentDataPath + "/" + LAUNCH_TIME_FILE;
      if(!System.IO.File.Exists(launchTimePath)) {
        System.IO.File.AppendAllText(launchTimePath, "");
      }
    }

    public static void SaveStartTime() {
      _StartTime = System.DateTime.Now;
    }

    /// <summary>
    /// Writes only when the launch-time file exists: the file is truncated and then holds the
    /// seconds elapsed since SaveStartTime.
    /// </summary>
    public static void SaveDuration() {
      string launchTimePath = Application.persistentDataPath + "/" + LAUNCH_TIME_FILE;
      if(System.IO.File.Exists(launchTimePath)) {
        System.IO.File.WriteAllBytes(launchTimePath, Encoding.ASCII.GetBytes(""));
        double duration = (DateTime.Now - _StartTime).TotalSeconds;
        System.IO.File.AppendAllText(launchTimePath, duration.ToString());
      }
    }

    /// <summary>
    /// Removing the kick-off config keeps the next launch from replaying the smoke test.
    /// </summary>
    public void CleanUp() {
      string smokeTestPath = Application.persistentDataPath + "/" + AUTOMATION_KICK_OFF_FILE;
      if(File.Exists(smokeTestPath)) {
        File.Delete(smokeTestPath);
      }
      string hiddenButtonFile = Application.persistentDataPath + "/" + ScreenVerify.HIDDEN_BUTTON_NAME_FILE;
      if(File.Exists(hiddenButtonFile)) {
        File.Delete(hiddenButtonFile);
      }
      _PlayFiles.Clear();
      _ResultsFiles.Clear();
      _ResultsFolders.Clear();
      UnityEngine.Debug.Log("AutomationPlayer Done with playback");
      Application.Quit();
        if(Application.isEditor){
            Automation.Instance.CloseUnity();
        }
    }

    /// <summary>
    /// CleanUp is registered after playback starts, so it runs on the next onDonePlaying.
    /// </summary>
    public void RegisterSmokeTestFile() {
      string smokeTestPath = Application.persistentDataPath + "/" + AUTOMATION_KICK_OFF_FILE;
      if(File.Exists(smokeTestPath)) {
        PlayMultiFile(smokeTestPath);
        onDonePlaying.AddListener(CleanUp);
      }
    }

    private void ResetTime() {
      _TimePassedSinceLast = 0f;
    }
  }
}
