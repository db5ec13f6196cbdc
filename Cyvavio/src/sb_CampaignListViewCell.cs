/*
 * One reusable list cell that shows a chapter entry, a mission or a separator, depending on which
 * Initialize method the list calls. Each initializer resets the active state of the shared
 * children, because a recycled cell may keep settings from its previous role. Mission cells also
 * carry a star objective panel whose mask width animates open or closed, and a commander portrait
 * that zooms between scale 1 and 1.15. InitializeMission stores END_SIZE and the
 * AnimationController, so the mask and zoom methods depend on it having run first.
 */
using UnityEngine;
using Cyvavio.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.UI.Navigation;

public class sb_CampaignListViewCell : Cyvavio.Core.UI.ListViewCell {
  /// <summary>
  /// Receives the cell index and a flag for whether the item is unlocked; chapter cells always pass
  /// true.
  /// </summary>
  public System.Action<int, bool> OnSelectCell;
  public sb_CampaignStaticObjectivePanel _StarObjectivesView;
  [SerializeField] RectTransform _StarPanel;
  [SerializeField] OverdriveImage _CommanderImage;
  [SerializeField] GameObject _ChapterSeparator;
  [SerializeField] Cyvavio.UI.OverdriveButton _SelectButton;
  [SerializeField] OverdriveImage _LockedChapterStarImage;
  [SerializeField] OverdriveImage _LockImage;
  [SerializeField] Cyvavio.UI.OverdriveText _StarText;
  [SerializeField] Material _DesatMaterial;
  [SerializeField] OverdriveImage _TierImage;
  [SerializeField] OverdriveImage _BadgeImage;
  [SerializeField] OverdriveImage _TrainingIconImage;
  [SerializeField] GameObject _TrophyFractionContainer;
  [SerializeField] Cyvavio.UI.OverdriveText _TrophyFractionText;
  /// <summary>
  /// Duration used both for the portrait zoom and for the mask width animations.
  /// </summary>
  [SerializeField] int _ZoomAnimationMilliseconds;

  int _Index = -1;
  AnimationController _AnimationController;
  Cyvavio.Core.UI.Navigation.Animation _CurrentAnimation;
  public bool IsPanelShown = false;
  int END_SIZE;
  /// <summary>
  /// Width in local units left free to the right of the star panel.
  /// </summary>
  int MASK_RIGHT_MARGIN = 25;


  /// <summary>
  /// Panel width when open: the cell end size, minus the panel's local x offset, minus the right
  /// margin. For example, END_SIZE 600 and x 200 give 600 - 200 - 25 = 375.
  /// </summary>
  int MASK_EXPANDED_WIDTH { get {
    return END_SIZE - (int)(_StarPanel.transform as RectTransform).localPosition.x - MASK_RIGHT_MARGIN;
  } }

  public void InitializeChapter(int index, CampaignChapter campaignChapter) {
    _Index = index;

    _LockImage.gameObject.SetActive(true);
    _LockedChapterStarImage.gameObject.SetActive(true);
    _CommanderImage.gameObject.SetActive(true);
    _CommanderImage.transform.localScale = Vector3.one;
    _StarText.gameObject.SetActive(true);
    // Shows the number of stars needed to unlock this chapter.
    _StarText.text = campaignChapter.UnlockStars.ToString();
    _TierImage.gameObject.SetActive(false);
    _CommanderImage.SetSpriteFromKey("placeholder/Placeholder_fullbody");
    _BadgeImage.gameObject.SetActive(false);
    _TrainingIconImage.gameObject.SetActive(false);

    _ChapterSeparator.SetActive(false);
    // Chapter buttons play no button sound.
    _SelectButton.SoundEvent = AudioController.UIButtonAudioEvent.None;
    _SelectButton.interactable = true;
    _StarPanel.gameObject.SetActive(false);
    _TrophyFractionContainer.gameObject.SetActive(false);

    // Listeners are replaced, not added, so a recycled cell does not also fire the handler of its
    // previous item.
    _SelectButton.onClick.RemoveAllListeners();
    _SelectButton.onClick.AddListener(() => {
      if (OnSelectCell != null) {
        OnSelectCell(_Index, true);
      }
    });
  }

  /// <summary>
  /// Activates the panel and animates its width up from zero, while ShowPanelInstant sets the full
  /// width at once.
  /// </summary>
  public void ShowPanel() {
    _StarPanel.gameObject.SetActive(true);
    ExpandMask();
    IsPanelShown = true;
  }

  public void ShowPanelInstant() {
    _StarPanel.gameObject.SetActive(true);
    (_StarPanel.transform as RectTransform).sizeDelta = new Vector2(MASK_EXPANDED_WIDTH, (_StarPanel.transform as RectTransform).sizeDelta.y);
    IsPanelShown = true;
  }

  /// <summary>
  /// Hides the panel at once with no animation and leaves its width as it is.
  /// </summary>
  public void HidePanel() {
    _StarPanel.gameObject.SetActive(false);
    IsPanelShown = false;
  }

  public void SetTrophyPanelActive(bool active){
    _TrophyFractionContainer.gameObject.SetActive(active);
  }

  public void InitializeMission(int index, CampaignMission campaignMission, bool isSelected, int selectedIndex, int endSize) {
    END_SIZE = endSize;
    _AnimationController = GameObject.FindObjectOfType<AnimationController>();

    _Index = index;

    _LockImage.gameObject.SetActive(!campaignMission.IsUnlocked);
    _LockedChapterStarImage.gameObject.SetActive(false);
    _CommanderImage.gameObject.SetActive(true);
    // 1.15 matches the target scale used by Zoom, so a selected cell starts already zoomed.
    _CommanderImage.transform.localScale = isSelected ? new Vector3(1.15f, 1.15f, 1.15f) : Vector3.one;
    _StarText.gameObject.SetActive(false);
    _TierImage.gameObject.SetActive(true);
    _BadgeImage.gameObject.SetActive(false);
    _TrainingIconImage.gameObject.SetActive(false);

    _ChapterSeparator.SetActive(false);
    _SelectButton.interactable = true;
    // The star count fraction is hidden for locked missions and for the selected mission.
    _TrophyFractionContainer.gameObject.SetActive(campaignMission.IsUnlocked && !isSelected);
    _TrophyFractionText.text = campaignMission.StarsEarned + "/3";
    // The panel is hidden first, then reopened at full width right away if this cell is the
    // selected index.
    _StarPanel.gameObject.SetActive(false);

    _StarObjectivesView.Initialize();
    _StarObjectivesView.SetMission(campaignMission);

    if (index == selectedIndex) {
      ShowPanelInstant();
    }

    if (campaignMission.IsUnlocked) {
      _CommanderImage.material = null;
    } else {
      // Each locked mission gets its own copy of the desaturation material.
      Material desatMaterial = new Material(_DesatMaterial);
      _CommanderImage.material = desatMaterial;
    }

    _SelectButton.onClick.RemoveAllListeners();
    _SelectButton.onClick.AddListener(() => {
      if (OnSelectCell != null) {
        OnSelectCell(_Index, campaignMission.IsUnlocked);
      }
    });
    CommanderType commanderType = CommanderType.GetCommanderType(campaignMission.CommanderId);
    uint badgedCommanderId;
    // The badge appears only when a stored badged commander id exists and matches this mission's
    // commander.
    if (CyvavioPrefs.HasKey(CyvavioPrefs.Prefs.CampaignBadgedCommander)) {
      badgedCommanderId = (uint)CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.CampaignBadgedCommander, 0);
      if (campaignMission.CommanderId == badgedCommanderId){
        _BadgeImage.gameObject.SetActive(true);
      }
    }

    // The icon is activated whenever the service says so. If no resource key is found, its sprite
    // stays as it was.
    if (Cyvavio.ApplicationServices.TrainingOverlayService.ShouldShowIconForCommander(campaignMission.CommanderId)){
      string onboardingTrainingMissionResourceKey = string.Empty;
      bool tryGetOnboardingResourceKeyForMissionResult = Cyvavio.ApplicationServices.TrainingOverlayService.TryGetOnboardingResourceKeyForMission(campaignMission, ref onboardingTrainingMissionResourceKey);
      if (tryGetOnboardingResourceKeyForMissionResult){
        _TrainingIconImage.SetSpriteFromKey(onboardingTrainingMissionResourceKey);
      }
      _TrainingIconImage.gameObject.SetActive(true);
    }

    // Tier n from 1 up to the key count maps to key n - 1, so tier 3 maps to index 2. Tier 0, or a
    // tier above the count, falls back to the first key.
    string tierBadgeResourceKey = CommanderType.BADGE_RESOURCE_KEYS[0];
    if (0 < commanderType.Tier && commanderType.Tier <= CommanderType.BADGE_RESOURCE_KEYS.Length){
      tierBadgeResourceKey = CommanderType.BADGE_RESOURCE_KEYS[commanderType.Tier - 1];
    }
    _TierImage.SetSpriteFromKey(tierBadgeResourceKey);

    _CommanderImage.SetSpriteFromKey(commanderType.FullBodyImageResourceKey, "Placeholder/Placeholder_fullbody");
  }

  public void InitializeSeparator(int index) {
    _Index = index;

    _LockImage.gameObject.SetActive(false);
    _LockedChapterStarImage.gameObject.SetActive(false);
    _CommanderImage.gameObject.SetActive(false);
    _CommanderImage.transform.localScale = Vector3.one;
    _SelectButton.interactable = false;
    _StarText.gameObject.SetActive(false);
    _TierImage.gameObject.SetActive(false);
    _BadgeImage.gameObject.SetActive(false);
    _TrainingIconImage.gameObject.SetActive(false);

    // The separator at index 0 keeps _ChapterSeparator inactive; all other separators show it.
    _ChapterSeparator.SetActive(index != 0);
    _StarPanel.gameObject.SetActive(false);
    _TrophyFractionContainer.gameObject.SetActive(false);
  }

  public void ExpandMask () {
    // The height is read once, so only the width animates.
    float height = (_StarPanel.transform as RectTransform).sizeDelta.y;

    ValueAnimation widthAnim = new ValueAnimation(0,MASK_EXPANDED_WIDTH);
    widthAnim.DurationMilliseconds = _ZoomAnimationMilliseconds;
    widthAnim.OnAnimationUpdate += (animation, normalizedTime) => {
      (_StarPanel.transform as RectTransform).sizeDelta = new Vector2 (widthAnim.Value, height);
    };
    _AnimationController.StartAnimation(widthAnim);
  }

  /// <summary>
  /// Does not change IsPanelShown and does not deactivate the panel.
  /// </summary>
  public void UnexpandMask () {
    float height = (_StarPanel.transform as RectTransform).sizeDelta.y;

    ValueAnimation widthAnim = new ValueAnimation(MASK_EXPANDED_WIDTH,0);
    widthAnim.DurationMilliseconds = _ZoomAnimationMilliseconds;
    widthAnim.OnAnimationUpdate += (animation, normalizedTime) => {
      (_StarPanel.transform as RectTransform).sizeDelta = new Vector2 (widthAnim.Value, height);
    };
    _AnimationController.StartAnimation(widthAnim);
  }

  /// <summary>
  /// Ends any running portrait animation and starts from the current x scale. An unzoom interrupted
  /// at 1.07 therefore continues from 1.07 to 1.15 instead of jumping.
  /// </summary>
  public void Zoom() {
    if (_CurrentAnimation != null) {
      _AnimationController.EndAnimation(_CurrentAnimation);
    }
    _CurrentAnimation = new ZoomAnimation(_CommanderImage.transform, _CommanderImage.transform.localScale.x, 1.15f);
    _CurrentAnimation.DurationMilliseconds = _ZoomAnimationMilliseconds;
    _AnimationController.StartAnimation(_CurrentAnimation);
  }

  public void Unzoom() {
    if (_CurrentAnimation != null) {
      _AnimationController.EndAnimation(_CurrentAnimation);
    }
    _CurrentAnimation = new ZoomAnimation(_CommanderImage.transform, _CommanderImage.transform.localScale.x, 1f);
    _CurrentAnimation.DurationMilliseconds = _ZoomAnimationMilliseconds;
    _AnimationController.StartAnimation(_CurrentAnimation);
  }
}
