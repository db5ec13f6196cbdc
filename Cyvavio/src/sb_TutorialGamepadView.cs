/*
 * A tutorial version of the base gamepad view. It wires the attack and support actions to the top
 * and bottom bays, and replaces the score display with a tutorial score module that fills the
 * score container.
 */
using UnityEngine;

public class sb_TutorialGamepadView : sb_BaseGamepad_View {

  [SerializeField] private RectTransform _OverlayContainerRect;
  [SerializeField] private CanvasGroup _ThrottleOverlayCg;
  [SerializeField] private CanvasGroup _CenterOverlayCg;
  [SerializeField] private CanvasGroup _TopBayOverlayCg;
  [SerializeField] private CanvasGroup _PauseOverlayCg;
  [SerializeField] private CanvasGroup _BottomBayOverlayCg;

  public override void InitializeView() {
    base.InitializeView();
  }

  protected override void SetupUI() {
    base.SetupUI();

    // The top bay gets the attack action and the bottom bay gets the support action, matching the
    // truck practice view.
    _TopBay.AddAction(AttackBayAction);
    _BottomBay.AddAction(SupportBayAction);
  }

  protected override void SetupScoreDisplay() {
    base.SetupScoreDisplay();

    // The module is loaded by prefab name, and its TutorialScoreButtonDisplay becomes the active
    // score display.
    GameObject scoreModuleObj = PrefabLoader.Instance.InstantiatePrefab("TutorialScoreModule");

    _CurrentScoreDisplay = scoreModuleObj.GetComponent<TutorialScoreButtonDisplay>();

    if (scoreModuleObj != null) {
      RectTransform scoreModuleRT = scoreModuleObj.GetComponent<RectTransform>();

      // Parenting without keeping world position, with full anchors and a zero sizeDelta,
      // stretches the module over the container.
      scoreModuleObj.transform.SetParent(_ScoreDisplayContainer.transform, 
                                         worldPositionStays:false);
      scoreModuleRT.anchorMin = Vector2.zero;
      scoreModuleRT.anchorMax = Vector2.one;
      scoreModuleRT.sizeDelta = Vector2.zero;
    }
  }
}
