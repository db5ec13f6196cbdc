/*
 * Plays an overlay scene chapter by chapter, adding one OverlaySceneView subview per chapter from
 * its view template and removing the previous one. StartScene fetches the scene from
 * GameManager.OverlayDirector and shows chapter 0. A chapter ends by a timer coroutine, by its
 * voice-over ending, or by a caller stepping with NextChapter or PreviousChapter.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;

public class OverlayView : View {
  // used to to capture scene changes
  public delegate void SceneEvent(string key);
  public event SceneEvent OnSceneStarted;
  public event SceneEvent OnSceneEnded;
  public event SceneEvent OnChapterStarted;
  public event SceneEvent OnChapterEnded;

  private Coroutine _TimeTriggerCoroutine;
  private OverlayScene _CurrentScene;
  private OverlaySceneView _View;

  protected override void WillTransitionOut() {
    ClearEventListeners();
  }

  void ClearEventListeners() {
    // unregister listeners before destroying the object
    if (_View != null) {
      _View.OnVoiceOverEnded -= VOEndedTrigger;
    }

    if (_TimeTriggerCoroutine != null) {
      StopCoroutine(_TimeTriggerCoroutine);
      _TimeTriggerCoroutine = null;
    }
  }

  /// <summary>
  /// sets up the next story board
  /// </summary>
  public bool NextChapter() {
    // Stepping past the last chapter removes the view and returns false, leaving the index at
    // Chapters.Length. The scene itself stays set until EndScene.
    _CurrentScene.CurrentChapterIndex++;
    if (_CurrentScene.CurrentChapterIndex >= _CurrentScene.Chapters.Length) {
      Clear();
      return false;
    }
    ShowChapter(_CurrentScene.CurrentChapterIndex);
    return true;
  }

  public bool IsOnLastChapter() {
    return _CurrentScene.CurrentChapterIndex == _CurrentScene.Chapters.Length - 1;
  }

  /// <summary>
  /// Sets up the previous storyboard.
  /// </summary>
  public bool PreviousChapter() {
    // Example: from chapter 0 the index becomes -1, the view is removed and false is returned.
    _CurrentScene.CurrentChapterIndex--;
    if (_CurrentScene.CurrentChapterIndex < 0) {
      Clear();
      return false;
    }
    ShowChapter(_CurrentScene.CurrentChapterIndex);
    return true;
  }

  public void StartScene(string key) {
    // Ends any scene already running first, which also raises that scene's chapter-ended and
    // scene-ended events.
    EndScene();
    _CurrentScene = GameManager.OverlayDirector.GetOverlayScene(key);
    _CurrentScene.CurrentChapterIndex = 0;
    if (OnSceneStarted != null) {
      OnSceneStarted(_CurrentScene.Identifier);
    }
    ShowChapter(_CurrentScene.CurrentChapterIndex);
  }

  public void EndScene() {

    if (_CurrentScene != null) {
      Clear();
      ClearEventListeners();

      // Passing false raises OnChapterEnded and then OnSceneEnded. It must run before
      // _CurrentScene is nulled, because both events read its identifier.
      HandleEventTriggers(false);
      _CurrentScene = null;
    }
  }

  private void Clear() {
    if (_View != null) {
      _View.OnVoiceOverEnded -= VOEndedTrigger;
      RemoveSubview(_View, Cyvavio.Core.UI.Navigation.Animation.FadeOut);
    }
  }

  private void Show(string key) {
    _View = AddSubview(key, Cyvavio.Core.UI.Navigation.Animation.FadeIn) as OverlaySceneView;
  }

  private void ShowChapter(int index) {
    if (index >= _CurrentScene.Chapters.Length) {
      return;
    }
    Clear();

    if (OnChapterStarted != null) {
      OnChapterStarted(_CurrentScene.Identifier);
    }

    OverlayChapter chapter = _CurrentScene.Chapters[index];
    Show(chapter.ViewTemplateIdentifier);

    _View.InitializeWithChapter(chapter);

    if (_TimeTriggerCoroutine != null) {
      StopCoroutine(_TimeTriggerCoroutine);
      _TimeTriggerCoroutine = null;
    }
    if (chapter.DismissTrigger == OverlayChapter.DismissTriggerType.Time) {
      _TimeTriggerCoroutine = StartCoroutine(TimeTriggerCoroutine(chapter.DurationSeconds));
    }
    else if (chapter.DismissTrigger == OverlayChapter.DismissTriggerType.Audio) {
      // Removing before adding keeps exactly one subscription, since removing a handler that is
      // not attached does nothing.
      _View.OnVoiceOverEnded -= VOEndedTrigger;  // just in case we're registering twice...can't remember if that's a problem or not.
      _View.OnVoiceOverEnded += VOEndedTrigger;
    }

  }

  private void HandleChapterEnded() {
    bool hasNext = NextChapter();
    if (!hasNext) {
      EndScene();
    }
    else {
      // Reached only after a next chapter was shown, so OnChapterEnded fires after that chapter
      // has already started.
      HandleEventTriggers(hasNext);
    }
  }

  private void HandleEventTriggers(bool nextChapter) {
    if (OnChapterEnded != null) {
      OnChapterEnded(_CurrentScene.Identifier);
    }

    if (!nextChapter && OnSceneEnded != null) {
      OnSceneEnded(_CurrentScene.Identifier);
    }
  }

  //*************TRIGGERS******************//
  private void VOEndedTrigger() {
    HandleChapterEnded();
  }

  private IEnumerator TimeTriggerCoroutine(float duration) {
    yield return new WaitForSeconds(duration);
    // Cleared before the handler runs, so that ShowChapter and ClearEventListeners, reached from
    // HandleChapterEnded, do not stop this coroutine while it is still executing.
    _TimeTriggerCoroutine = null;
    HandleChapterEnded();
  }

}
