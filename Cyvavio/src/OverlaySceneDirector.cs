/*
 * Loads overlay scenes from a JSON config and caches them by id. Initialize builds one
 * OverlayScene for each top-level entry that has an "id". Each scene builds one OverlayChapter for
 * each item of its "chapters" list. A scene's CurrentChapterIndex lives on the cached object, so
 * every caller that fetches the same id shares it.
 */
using Cyvavio.DriveEngine;
using Cyvavio.Core.Utilities;

using System.Collections.Generic;
using System.IO;

/// <summary>
/// This class creates overlay scenes from the overlay JSON file in Base Station
/// and keeps them by their identifier.
/// </summary>
public class OverlaySceneDirector : IGameDirector {
        
  private const string OVERLAY_FILE = "overlays-ns.json";
  private Dictionary<string, OverlayScene> _OverlayScenesDict = new Dictionary<string, OverlayScene>();

  public void Initialize() {
    // Cleared first so that a repeat call drops scenes no longer in the file instead of keeping
    // them.
    _OverlayScenesDict.Clear();
    string fullFilePath = Platform.GetPathForResource("basestation/config/campaign/" + OVERLAY_FILE);
    var jsonStr = File.ReadAllText(fullFilePath);
    var json = new JSONObject(jsonStr);
    // Entries without an "id" are skipped. A repeated id overwrites the earlier scene, so the last
    // entry with that id wins.
    for (int i = 0; i < json.list.Count; i++) {
      if (json[i].HasField("id")) {
        string key = json[i].GetField("id").str;
        _OverlayScenesDict[key] = new OverlayScene(json[i]);
      }
    }
  }

  public OverlayScene GetOverlayScene(string identifier) {
    if (_OverlayScenesDict.ContainsKey(identifier)) {
      return _OverlayScenesDict[identifier];
    }
    return null;
  }
}

public class OverlayScene {
  /// <summary>
  /// Position within Chapters. OverlayView resets it to 0 when a scene starts, and moves it past
  /// either end once the scene has no chapter left to show.
  /// </summary>
  public int CurrentChapterIndex;
  public string Identifier = string.Empty;
  public OverlayChapter[] Chapters;

  public OverlayScene(JSONObject scene) {
    Identifier = scene.GetField("id").str;
    JSONObject chapters = scene.GetField("chapters");
    Chapters = new OverlayChapter[chapters.list.Count];

    for (int i = 0; i < chapters.list.Count; i++) {
      Chapters[i] = new OverlayChapter(chapters.list[i]);
    }
  }

}

public class OverlayChapter {
  public enum DismissTriggerType {
    Manual = 0,
    Audio = 1,
    Time = 2
  }

  public DismissTriggerType DismissTrigger;
  public string AudioKey = string.Empty;
  public string ImageKey = string.Empty;
  public string Text = string.Empty;
  public string ViewTemplateIdentifier = string.Empty;

  private float _DurationSeconds;
  public float DurationSeconds { get { return _DurationSeconds; } }

  private bool _HasTimeTrigger;
  public bool HasTimeTrigger { get { return _HasTimeTrigger; } }

  private bool _HasPrefab;
  public bool HasPrefab { get { return _HasPrefab; } }

  public OverlayChapter(JSONObject chapter) {
    if (chapter.HasField("audiokey")) {
      AudioKey = chapter.GetField("audiokey").str;
    }

    if (chapter.HasField("imagekey")) {
      ImageKey = chapter.GetField("imagekey").str;
    }

    if (chapter.HasField("textkey")) {
      // Text holds the localized string, not the key. The four-argument constructor below stores
      // its textKey argument as given.
      Text = Localization.Get(chapter.GetField("textkey").str);
    }

    if (chapter.HasField("prefab")) {
      ViewTemplateIdentifier = chapter.GetField("prefab").str;
      // Only a chapter with a "prefab" field gets HasPrefab, and that flag is what lets
      // OverlaySceneView set the chapter's image and text.
      _HasPrefab = true;
    }
    else {
      // sets to default prefab.
      ViewTemplateIdentifier = "overlay_none";
    }

    if (chapter.HasField("dismiss_trigger")) {
      switch (chapter.GetField("dismiss_trigger").str) {
      case "manual":
        DismissTrigger = DismissTriggerType.Manual;
        break;
      case "time":
        DismissTrigger = DismissTriggerType.Time;
        break;
      case "audio":
        DismissTrigger = DismissTriggerType.Audio;
        break;
      // Any unrecognized trigger string falls back to Manual, as does a missing field.
      default:
        DismissTrigger = DismissTriggerType.Manual;
        break;
      }
    }
    else {
      DismissTrigger = DismissTriggerType.Manual;
    }

    // sets the time trigger.
    // a time trigger does not conflict with other dismiss triggers, 
    // that is to say that an audio trigger could also be a timed trigger.
    
    if (chapter.HasField("durationSeconds")) {
      _HasTimeTrigger = true;
      _DurationSeconds = chapter.GetField("durationSeconds").f;
    }

  }

  /// <summary>
  /// DismissTrigger keeps its default of Manual, HasPrefab stays false and ViewTemplateIdentifier
  /// stays empty.
  /// </summary>
  public OverlayChapter(string audioKey) {
    AudioKey = audioKey;
  }

  public OverlayChapter(string audioKey, string imageKey, string textKey, string viewTemplateIdentifier) {
    AudioKey = audioKey;
    ImageKey = imageKey;
    Text = textKey;
    ViewTemplateIdentifier = viewTemplateIdentifier;
  }

  public void ClearTimeTrigger() {
    _DurationSeconds = 0;
    _HasTimeTrigger = false;
  }
  public void SetTimeTrigger(float durationSeconds) {
    _DurationSeconds = durationSeconds;
    _HasTimeTrigger = true;
  }
}
