/*
 * Records user actions into a step script. While recording, each frame gives every registered step
 * type a chance to write a step, and the delay since the last written step becomes that step's
 * Time. RecordFile must start a session, which truncates the file, before anything is written;
 * Stop ends it. Calls that carry an object or a path send explicit verification requests through
 * the same step types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace Cyvavio.Core.UI.Automation
{
  public class AutomationRecorder
  {
    class ButtonToAction : Dictionary<Button, UnityAction> {};

    private Dictionary<string, AutomationStep> _StringToStep;
    private UnityEvent _OnDoneRecording = new UnityEvent();
    private UnityEvent _OnStartRecording = new UnityEvent();

    private float _TimePassedSinceLast = 0f;
    private bool _Recording = false;
    private AutomationFileIO _RecordFile = new AutomationFileIO();
    private StepBuilder _StepBuilder = new StepBuilder();

    public AutomationRecorder() {
    }

    public UnityEvent onDoneRecording {
      get { return _OnDoneRecording; }
      set { _OnDoneRecording = value; }
    }
    public UnityEvent onStartRecording {
      get { return _OnStartRecording; }
      set { _OnStartRecording = value; }
    }

    public bool Recording {
      get { return _Recording; }
    }

    /// <summary>
    /// The timer runs even when not recording; RecordFile resets it before a session begins.
    /// </summary>
    public void Update() {
      _TimePassedSinceLast += Time.unscaledDeltaTime;
      RecordStep();
    }

    public void Stop() {
      UnityEngine.Debug.Log("AutomationRecorder, Stop");
      _TimePassedSinceLast = 0f;
      _Recording = false;
      _OnDoneRecording.Invoke();
    }

    /// <summary>
    /// With obj and path both null, as in the per-frame poll, only ButtonStep acts; TextStep acts
    /// only when obj is given, and both skip a call that has only a path. Each step that reports a
    /// write resets the timer.
    /// </summary>
    public void RecordStep(UnityEngine.Object obj = null, string path = null) {

      if (!_Recording) {
        return;
      }

      _StringToStep = _StepBuilder.StringToStep;

      foreach (AutomationStep aStep in _StringToStep.Values) {
        if (aStep.RecordClick(_TimePassedSinceLast, _RecordFile, obj, path)) {
          ResetTime();
        }
      }
    }

    public void CopyFilePath(string filePath) {
      _RecordFile.Start(filePath);
      _RecordFile.Clear();
    }

    public void RecordFile(string filePath) {
      UnityEngine.Debug.Log("AutomationRecorder, RecordFile");
      CopyFilePath(filePath);

      ResetTime();
      _OnStartRecording.Invoke();
      _Recording = true;
    }

    private void ResetTime() {
      _TimePassedSinceLast = 0f;
    }

    /// <summary>
    /// stepType is not used; the object is offered to every registered step.
    /// </summary>
    public void RecordVerifyObject(UnityEngine.Object obj, Type stepType) {
      RecordStep(obj);
    }

    public void RecordScreen(string filePath) {
      string screenShotPath = filePath;
      RecordStep(null, screenShotPath);
    }
  }
}
