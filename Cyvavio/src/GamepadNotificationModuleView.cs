/*
 * Rotates low-battery and AI-deloc notifications with the scoreboard by fading canvas groups in a
 * looping DOTween sequence. Each flag setter rebuilds the sequence from scratch through
 * UpdateNotificationState, which first resets the alphas and kills any running sequence. When rage
 * mode is ready, both notifications are suppressed. Disabling the view resets this state, so no
 * sequence outlives it.
 */
using UnityEngine;
using DG.Tweening;

public class GamepadNotificationModuleView : Cyvavio.Core.UI.Navigation.View
{
  [SerializeField]
  private CanvasGroup _ScoreboardCg;
  [SerializeField]
  private CanvasGroup _AIDelocCg;
  [SerializeField]
  private CanvasGroup _LowBatteryCg;

  private bool _IsLowBattery;
  private bool _IsAIDeloc;
  private bool _IsRageModeReady;

  private static readonly float VISIBLE = 1.0f;
  private static readonly float INVISIBLE = 0.0f;

  public Sequence _NotificationSequence;
  public float NotificationRotationDelay = 2.0f;

  public bool IsLowBattery
  {
    get { return _IsLowBattery; }
    set
    {
      _IsLowBattery = value;
      UpdateNotificationState();
    }
  }

  public bool IsAIDeloc
  {
    get { return _IsAIDeloc; }
    set
    {
      _IsAIDeloc = value;
      UpdateNotificationState();
    }
  }

  public bool IsRageModeReady
  {
    get { return _IsRageModeReady; }
    set
    {
      _IsRageModeReady = value;
      UpdateNotificationState();
    }
  }

  protected override void OnLoad()
  {
    base.OnLoad();
    _AIDelocCg.alpha = INVISIBLE;
    _LowBatteryCg.alpha = INVISIBLE;
  }

  private void UpdateNotificationState()
  {
    // Resetting first keeps at most one sequence alive and puts the alphas in a known state before
    // any early return, which leaves the scoreboard showing.
    ResetNotificationState();

    // Don't show notification there's a rage mode notification (it has higher priority)
    if (_IsRageModeReady)
    {
      return;
    }

    if (!_IsAIDeloc && !_IsLowBattery)
    {
      // Nothing to show
      return;
    }

    _NotificationSequence = DOTween.Sequence();
    _ScoreboardCg.alpha = 0.0f;
    if (_IsLowBattery)
    {
      AddImageTweenToSequence(_LowBatteryCg);
    }
    if (_IsAIDeloc)
    {
      AddImageTweenToSequence(_AIDelocCg);
    }
    // Appended last, so once the notifications have faded, the scoreboard fades from 0 back to
    // full over NotificationRotationDelay seconds.
    var scoreboardComp = _ScoreboardCg.DOFade(VISIBLE, NotificationRotationDelay).SetLoops(1, LoopType.Yoyo);
    _NotificationSequence.Append(scoreboardComp);
    // Requests endless forward-then-backward playback, so the notifications return as the
    // scoreboard fades out again.
    _NotificationSequence.Play().SetLoops(-1, LoopType.Yoyo);
    _NotificationSequence.SetRecyclable(true);
  }

  private void AddImageTweenToSequence(CanvasGroup cg)
  {
    // From() makes the group start at full alpha and fade to its current alpha, which
    // ResetNotificationState set to invisible.
    var cgComp = cg.DOFade(VISIBLE, NotificationRotationDelay).SetLoops(1, LoopType.Yoyo).From();
    _NotificationSequence.Append(cgComp);
  }

  public void ResetNotificationState()
  {
    // If we're not in the scene do nothing
    if (gameObject != null)
    {
      _ScoreboardCg.alpha = VISIBLE;
      _AIDelocCg.alpha = INVISIBLE;
      _LowBatteryCg.alpha = INVISIBLE;

      if (_NotificationSequence != null)
      {
        // Kill(false) stops without completing the tweens, so the alphas just set are kept.
        _NotificationSequence.Kill(false);
        _NotificationSequence = null;
      }
    }
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    ResetNotificationState();
  }
}
