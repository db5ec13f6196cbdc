/*
 * Base type for one replayable UI action or check: it holds the step's delay and result status,
 * while subclasses define storage text, recording, matching and replay.
 */
using System;
using UnityEngine;
using Cyvavio.Core.UI.Automation;

public abstract class AutomationStep {
  public enum StepStatus {
    NotRan,
    Passed,
    Failed
  }

  private float _ActionTime = 0f;
  private string _SystemTime;
  protected StepStatus _StepStatus = StepStatus.NotRan;

  protected AutomationStep() {
  }
    
  /// <summary>
  /// Delay in seconds after the previous step, used by both the recorder and the player.
  /// </summary>
  public float Time {
    get { return _ActionTime; }
    set { _ActionTime = value; }
  }
  /// <summary>
  /// Wall-clock time set when the step is invoked, shown in the results.
  /// </summary>
  public string SystemTime {
    get { return _SystemTime; }
    set { _SystemTime = value; }
  }

  public abstract Type ObjectType();

  public abstract string StepString();

  public abstract string ToResult();

  public abstract string IdInfo();

  public abstract string Info();

  /// <summary>
  /// Parses the Info part of a stored line; subclasses need a public parameterless constructor
  /// because StepBuilder creates them by reflection.
  /// </summary>
  public abstract void FillFromString(string infoString);

  public abstract bool FillFromObj(object obj, string extraInfo = "");

  public abstract bool InvokeStep();

  public abstract UnityEngine.Object[] GetObjects();

  public abstract string GetText(object obj);

  public abstract bool SupportedObj(object obj);

  public abstract bool RecordClick(float timePassedSinceLast, AutomationFileIO fileRecord, UnityEngine.Object obj = null, string path = null);

  public bool Passed() {
    return (_StepStatus == StepStatus.Passed);
  }

  public void setStatus(StepStatus newStatus) {
    _StepStatus = newStatus;
  }

  /// <summary>
  /// The time is left-aligned in 10 characters and the event name in 8.
  /// </summary>
  public override string ToString() {
    return String.Format("Time: {0,-10}  Event: {1,-8} ", _ActionTime, StepString(), IdInfo());
  }
}
