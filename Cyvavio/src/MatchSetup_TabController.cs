/*
 * Switches tabs by restyling the old and new tab buttons according to the new tab's transition
 * mode: colour tint, sprite swap or animator trigger. Initialize selects the starting tab through
 * the same path. A negative _SelectedTabIndex means no tab is selected yet, so no previous tab is
 * restored.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class MatchSetup_TabController : TabController {
  public void Initialize(int startingIndex) {
    SwitchTab(startingIndex);
  }

  /// <summary>
  /// Picking the current tab again does nothing. The previous tab is restored using the new tab's
  /// transition type. Example: from 0 to 2 under ColorTint, tab 0 gets its normal colour, tab 2 its
  /// toggled-on colour, and the index becomes 2. Other transition types change only the index.
  /// </summary>
  public override void SwitchTab(int newTabIndex) {
    if (_SelectedTabIndex != newTabIndex) {
      switch (Tabs[newTabIndex].Button.transition) {
      case UnityEngine.UI.Selectable.Transition.ColorTint:
        if (_SelectedTabIndex >= 0) {
          Tabs[_SelectedTabIndex].Button.targetGraphic.color = Tabs[_SelectedTabIndex].Button.colors.normalColor;
        }
        Tabs[newTabIndex].Button.targetGraphic.color = Tabs[newTabIndex].ToggledOnColor;
        break;
      case UnityEngine.UI.Selectable.Transition.SpriteSwap:
        if (_SelectedTabIndex >= 0) {
          // The normal sprite is reloaded from the resource cache by the key stored for that tab
          // index.
          Tabs[_SelectedTabIndex].Button.targetGraphic.GetComponent<OverdriveImage>().sprite = ResourceCache.sInstance.LoadAsset<UnityEngine.Sprite>(_NormalSpriteKeys[_SelectedTabIndex]);
        }
        Tabs[newTabIndex].Button.targetGraphic.GetComponent<OverdriveImage>().sprite = Tabs[newTabIndex].ToggledOnSprite;
        break;
      case UnityEngine.UI.Selectable.Transition.Animation:
        if (_SelectedTabIndex >= 0) {
          Tabs[_SelectedTabIndex].Button.targetGraphic.GetComponent<UnityEngine.Animator>().SetTrigger(Tabs[_SelectedTabIndex].Button.animationTriggers.normalTrigger);
        }
        Tabs[newTabIndex].Button.targetGraphic.GetComponent<UnityEngine.Animator>().SetTrigger(Tabs[newTabIndex].ToggledOnTrigger);
        break;
      }
      _SelectedTabIndex = newTabIndex;
    }
  }
}
