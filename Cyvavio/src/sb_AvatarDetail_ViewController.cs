/*
 * Avatar customization hub that shows the paper doll and thumbnails of the equipped head, armor
 * and belt. It segues to the character select, color and gear screens. Each gear button records
 * its slot in _TypeSelected before its segue, and PrepareForTransitionTo hands that slot to the
 * avatar_equip screen. Pressing back saves the paper doll to the local profile, syncs it when
 * logged in, and pops either this view or the whole storyboard.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio;

public class sb_AvatarDetail_ViewController : ViewController {

  [SerializeField]
  private OverdriveButton _ChangeCharacterButton;
  [SerializeField]
  private OverdriveButton _ColorsButton;

  [SerializeField]
  private OverdriveButton _EquipHead;
  [SerializeField]
  private OverdriveImage _HeadImg;
  [SerializeField]
  private OverdriveImage _HeadTintImg;
  [SerializeField]
  private OverdriveButton _EquipArmor;
  [SerializeField]
  private OverdriveImage _ArmorImg;
  [SerializeField]
  private OverdriveImage _ArmorTintImg;
  [SerializeField]
  private OverdriveButton _EquipBelt;
  [SerializeField]
  private OverdriveImage _BeltTintImg;
  [SerializeField]
  private OverdriveImage _BeltImg;
  [SerializeField]
  private OverdriveButton _EquipGauntlet;
  [SerializeField]
  private OverdriveImage _GauntletImg;

  [SerializeField]
  private AvatarPaperDollController _Paperdoll;

  /// <summary>
  /// When true, back pops the whole storyboard instead of just this view.
  /// </summary>
  public bool PopBackToHome = false;

  /// <summary>
  /// Written by each gear button handler right before its segue, so it names the slot of the button
  /// just pressed.
  /// </summary>
  private EAvatarBodyPartType _TypeSelected;

  private AvatarPaperDoll _currentAvatar;

  protected override void WillTransitionIn() {

    _currentAvatar = ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();
    _Paperdoll.ConfigureAvatar(_currentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);

    UpdateGearButtonImages();

    _ChangeCharacterButton.onClick.AddListener(() => {
      PushChangeCharacter();
    });

    _ColorsButton.onClick.AddListener(() => {
      PushColors();
    });

    _EquipHead.onClick.AddListener(() => {
      _TypeSelected = EAvatarBodyPartType.Head;
      PushEquipGear();
    });

    _EquipArmor.onClick.AddListener(() => {
      _TypeSelected = EAvatarBodyPartType.Chest;
      PushEquipGear();
    });

    _EquipBelt.onClick.AddListener(() => {
      _TypeSelected = EAvatarBodyPartType.Belt;
      PushEquipGear();
    });

    _EquipGauntlet.onClick.AddListener(() => {
      _TypeSelected = EAvatarBodyPartType.Gloves;
      PushEquipGear();
    });

    NavigationBarBackPressed += OnNavigationBarBackPressed;
  }

  protected override void WillTransitionOut() {
    NavigationBarBackPressed -= OnNavigationBarBackPressed;
  }

  void OnNavigationBarBackPressed() {
    // The local save happens on every back press, while the account sync runs only for a logged-in
    // account.
    ApplicationServices.ProfileService.SetAvatarPaperDoll(_currentAvatar);
    if (ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn()) {
      ApplicationServices.AccountService.SyncProfileData(ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }
    if (!PopBackToHome) {
      NavigationController.Pop();
    }
    else {
      NavigationController.PopStoryboard();
    }
  }

  protected override void PrepareForTransitionTo(ViewController dest) {
    if (dest.Identifier == "avatar_equip") {
      // The equip screen reads element 0 of this array as its body part slot, and falls back to
      // Head when it is absent.
      dest.SetData(new object[] { _TypeSelected });
    }
  }

  private void UpdateGearButtonImages() {

    AvatarColorData avatarColorData = new AvatarColorData();

    // TWEAKED IMAGE LOGIC TO MATCH DESIGNS
    if (_currentAvatar.head == 0) {
      // Default Image
      string suffix = "";
      // Head id 0 means no head gear, so the character's own portrait is shown. For example,
      // ImageName X on a male character gives "AvatarImages/X_male".
      if (_Paperdoll.CurrentCharacter.IsMale()) {
        suffix = "_male";
      }
      else {
        suffix = "_female";
      }
      _HeadImg.SetSpriteFromKey("AvatarImages/" + _Paperdoll.CurrentCharacter.ImageName + suffix);
      _HeadTintImg.gameObject.SetActive(false);
    }
    else {
      // User Selected Head Image
      string head = AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Head, _currentAvatar.head).ImageName;
      // Chosen head gear gets its base image plus a "_highlight" overlay, tinted with the color at
      // index color1.
      _HeadImg.SetSpriteFromKey("AvatarImages/" + head);
      _HeadTintImg.SetSpriteFromKey("AvatarImages/" + head + "_highlight");
      _HeadTintImg.color = avatarColorData.Colors[_currentAvatar.color1];
      _HeadTintImg.gameObject.SetActive(true);
    }

    // Armor Image, always gets rendered
    string chest = AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Chest, _currentAvatar.chest).ImageName;
    // Unlike the head, chest and belt always show a gear image. Their gender suffix comes from the
    // character id in the paper doll data rather than from the preview's current character.
    string armorImageName = SetBodyTypeSuffix(chest);
    _ArmorImg.SetSpriteFromKey("AvatarImages/" + armorImageName);
    _ArmorTintImg.SetSpriteFromKey("AvatarImages/" + armorImageName + "_highlight");
    _ArmorTintImg.color = avatarColorData.Colors[_currentAvatar.color1];
    
    // Belt Image, always gets rendered
    string belt = AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Belt, _currentAvatar.belt).ImageName;
    string beltImageName = SetBodyTypeSuffix(belt);
    _BeltImg.SetSpriteFromKey("AvatarImages/" + beltImageName);
    _BeltTintImg.SetSpriteFromKey("AvatarImages/" + beltImageName + "_highlight");
    _BeltTintImg.color = avatarColorData.Colors[_currentAvatar.color1];
  }

  private void PushChangeCharacter() {
    NavigationController.Segue("avatar_select");
  } 

  private void PushColors() {
    NavigationController.Segue("avatar_color");
  }

  private void PushEquipGear() {
    NavigationController.Segue("avatar_equip");
  }

  /// <summary>
  /// Appends "_male" or "_female" by the gender of the character whose id is stored in the paper
  /// doll. For example, "X" for a female character becomes "X_female".
  /// </summary>
  private string SetBodyTypeSuffix(string imageName) {
    AvatarCharacter currentCharacter = AvatarData.GetAvatarCharacter(_currentAvatar.character);
    if (currentCharacter.IsMale()) {
      return imageName + "_male";
    }
    else {
      return imageName + "_female";
    }
  }
}
