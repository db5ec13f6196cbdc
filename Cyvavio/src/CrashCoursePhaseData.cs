/*
 * Serializable settings for one crash-course phase: the event type that completes it, its delay
 * and duration in seconds, whether it pauses play, and the overlay prefab to show.
 */
using System;
using Cyvavio.UI;
using UnityEngine;
using DG.Tweening;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;

[Serializable]
public class CrashCoursePhaseData {
  [Tooltip("Type of Event that will trigger phase to be complete")]
  public TriggerType PhaseTrigger;

  [Tooltip("Name of the phase")]
  public string Name;

  [Tooltip("Number of seconds before phase starts (Float)")]
  public float Delay;

  [Tooltip("Number of seconds before phase ends (Float)")]
  public float Duration;

  [Tooltip("Should phase pause the game")]
  public bool ShouldPause = true;

  [Tooltip("Phase overlay prefab")]
  public GameObject Prefab;

  /// <summary>
  /// Kinds of event that can mark a phase complete. Default is the first member, so a phase that
  /// never sets PhaseTrigger uses it.
  /// </summary>
  public enum TriggerType {
    Default,
    Weapon,
    Special,
    Steering,
    Throttle,
    BaseStation
  }
}
