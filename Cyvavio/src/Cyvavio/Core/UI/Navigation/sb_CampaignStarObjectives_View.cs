/*
 * Shows three star objectives for a campaign mission side by side in a horizontal layout, widening
 * the one the player selects and narrowing the one selected before it. Awake gathers the
 * serialized widgets into index-aligned arrays, WillTransitionIn wires each button to Select and
 * finds the shared AnimationController, and SetMission fills in the texts and star sprites. Select
 * goes through StartAnimations and GetAnimation to build a PreferredWidthAnimation, with
 * _CurrentSelected and _Animation carrying state between calls. WillTransitionIn must run before
 * any selection change, because the controller is looked up there.
 */
using UnityEngine;
using Cyvavio.Core.Utilities;
using UnityEngine.UI;
using Cyvavio.UI;
using static Cyvavio.ApplicationServices;

namespace Cyvavio.Core.UI.Navigation {
  public class sb_CampaignStarObjectives_View : Cyvavio.Core.UI.Navigation.View {
    [SerializeField] LayoutElement _StarObjective1;
    [SerializeField] Cyvavio.UI.OverdriveText _StarObjectiveText1;    
    [SerializeField] Cyvavio.UI.OverdriveButton _StarObjectiveButton1;
    [SerializeField] OverdriveImage _StarObjectiveImage1;

    [SerializeField] LayoutElement _StarObjective2;
    [SerializeField] Cyvavio.UI.OverdriveText _StarObjectiveText2;
    [SerializeField] Cyvavio.UI.OverdriveButton _StarObjectiveButton2;
    [SerializeField] OverdriveImage _StarObjectiveImage2;

    [SerializeField] LayoutElement _StarObjective3;
    [SerializeField] Cyvavio.UI.OverdriveText _StarObjectiveText3;
    [SerializeField] Cyvavio.UI.OverdriveButton _StarObjectiveButton3;
    [SerializeField] OverdriveImage _StarObjectiveImage3;

    Animation _Animation;
    AnimationController _AnimationController;

    LayoutElement _CurrentSelected;
    const float UNSELECTED_WIDTH = 150f;
    const string RESOURCE_KEY_SMALL_STAR = "Icons/ui_icon_star_earned_small";
    const string RESOURCE_KEY_SMALL_STAR_UNEARNED = "Icons/ui_icon_star_unearned_small";
    Cyvavio.UI.OverdriveButton[] _Buttons;
    OverdriveImage[] _Images;
    Cyvavio.UI.OverdriveText[] _Texts;
    LayoutElement[] _Elements;

    /// <summary>
    /// Width left for the one expanded element after removing the padding, the two gaps between
    /// three elements and the two narrow elements. For example, an 800-wide rect with 10 + 10
    /// padding and spacing 5 gives 800 - (20 + 10 + 300) = 470.
    /// </summary>
    float SelectedWidth { get {
        float width = GetComponent<RectTransform>().rect.width;
        HorizontalLayoutGroup layout = GetComponent<HorizontalLayoutGroup>();
        width -= (layout.padding.left + layout.padding.right + layout.spacing*2 + UNSELECTED_WIDTH*2);
        return width;
      } }

    /// <summary>
    /// The arrays keep slot order 1, 2, 3, so one index reaches the text, button, image and layout
    /// element of the same objective.
    /// </summary>
    void Awake() {
      _Images = new OverdriveImage[]{
        _StarObjectiveImage1,
        _StarObjectiveImage2,
        _StarObjectiveImage3
      };

      _Buttons = new Cyvavio.UI.OverdriveButton[]{
        _StarObjectiveButton1,
        _StarObjectiveButton2,
        _StarObjectiveButton3
      };
      _Texts = new Cyvavio.UI.OverdriveText[]{
        _StarObjectiveText1,
        _StarObjectiveText2,
        _StarObjectiveText3
      };
      _Elements = new LayoutElement[]{
        _StarObjective1,
        _StarObjective2,
        _StarObjective3
      };
    }

    protected override void WillTransitionIn() {
      base.WillTransitionIn();

      _AnimationController = GameObject.FindObjectOfType<AnimationController>();
      _Animation = null;
      // Resets the selection to the first slot without animating, so a later Select of slot 1
      // returns early.
      _CurrentSelected = _StarObjective1;

      for (int i = 0; i < 3; i++) {
        // Copies the loop variable so each listener keeps its own slot index instead of the final
        // value of i.
        int index = i;
        _Buttons[index].onClick.AddListener(() => {
          Select(_Elements[index]);
        });
      }
    }

    public void SetMission(CampaignMission mission) {
      for (int i = 0; i < 3; i++) {
        // Reads exactly three entries from DirectedTaskNames, and localizes the body key of the
        // directed task each one names.
        _Texts[i].text = Localization.Get(ApplicationServices.DirectedTaskService.GetDirectedTaskByName(mission.DirectedTaskNames[i]).bodyKey);
        _Images[i].SetSpriteFromKey(RESOURCE_KEY_SMALL_STAR_UNEARNED, null);
      }
      // Every star is first set to unearned, and then only the completed indices are switched to
      // earned.
      foreach (int index in mission.StarIndicesCompleted) {
        _Images[index].SetSpriteFromKey(RESOURCE_KEY_SMALL_STAR, null);
      }
      Select(_Elements[mission.FirstStarIndexUncompleted]);
      return;
    }

    /// <summary>
    /// Selecting the current element does nothing. Otherwise the animation is built before
    /// _CurrentSelected changes, because GetAnimation reads the old selection as the element to
    /// shrink.
    /// </summary>
    void Select(LayoutElement selected) {
      if (selected == _CurrentSelected) {
        return;
      }

      StartAnimations(selected);
      _CurrentSelected = selected;
    }

    void StartAnimations(LayoutElement select) {
      StopAnimations();
      Animation animationSelect = GetAnimation(select, UNSELECTED_WIDTH, SelectedWidth);

      _Animation = animationSelect;
      _AnimationController.StartAnimation(animationSelect);
    }

    /// <summary>
    /// The new element grows from init to w while the element in _CurrentSelected shrinks, over 200
    /// ms with linear easing.
    /// </summary>
    Animation GetAnimation(LayoutElement le, float init, float w) {
      PreferredWidthAnimation animation = new PreferredWidthAnimation(le, _CurrentSelected, init, w);
      animation.DurationMilliseconds = 200;
      animation.Easing = Easing.Linear;
      return animation;
    }

    /// <summary>
    /// Calls End on the last started animation, if there is one, before a new one begins.
    /// </summary>
    void StopAnimations() {
      if (_Animation != null) {
        _Animation.End();
      }
    }
  }
}
