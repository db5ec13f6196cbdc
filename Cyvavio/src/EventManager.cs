using System;
using Cyvavio.Core.UI.Navigation;

/// <summary>
/// The app's event bus for onboarding and overlays: screens, cells and the game service report what
/// happened (a cell selected, a voice-over ended, a tutorial phase started or ended, a track scan
/// ended, a screen shown), and the directors that guide the player subscribe.
/// </summary>
public class EventManager {
  private static EventManager _Instance;
  public static EventManager Instance {
    get {
      if (_Instance == null) {
        _Instance = new EventManager();
      }
      return _Instance;
    }
  }

  /// <summary>A list view cell (by name) was selected.</summary>
  public event Action<string> ListViewCell_IsSelected;
  /// <summary>An overlay's voice-over (by audio key) ended.</summary>
  public event Action<string> Overlay_VO_Ended;
  /// <summary>A screen finished transitioning in.</summary>
  public event Action<ViewController> ViewController_DidTransitionIn;
  public event Action<BaseStation.CutsceneEvent> GP_TutorialPhaseStarted;
  public event Action<BaseStation.CutsceneEvent> GP_TutorialPhaseEnded;
  /// <summary>The track scan ended.</summary>
  public event Action TS_Ended;

  public void LVC_IsSelected(string listViewCellName) {
    if (ListViewCell_IsSelected != null) {
      ListViewCell_IsSelected(listViewCellName);
    }
  }

  public void Overlay_VO_Event_End(string audioKey) {
    if (Overlay_VO_Ended != null) {
      Overlay_VO_Ended(audioKey);
    }
  }

  public void VC_DidTransitionIn(ViewController viewController) {
    if (ViewController_DidTransitionIn != null) {
      ViewController_DidTransitionIn(viewController);
    }
  }

  public void GP_OnTutorialPhaseStart(BaseStation.CutsceneEvent cutsceneEvent) {
    if (GP_TutorialPhaseStarted != null) {
      GP_TutorialPhaseStarted(cutsceneEvent);
    }
  }

  public void GP_OnTutorialPhaseEnd(BaseStation.CutsceneEvent cutsceneEvent) {
    if (GP_TutorialPhaseEnded != null) {
      GP_TutorialPhaseEnded(cutsceneEvent);
    }
  }

  public void TS_End() {
    if (TS_Ended != null) {
      TS_Ended();
    }
  }
}
