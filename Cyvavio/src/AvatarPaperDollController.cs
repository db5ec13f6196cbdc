/*
 * Draws an avatar on a UI rig in one of two ways: as a single sprite chosen from an avatar record,
 * or as a rig prefab whose head, chest, belt and colour are set from a character definition.
 * ConfigureCharacter loads the profile's avatar record into _CurrentAvatar and spawns a full-body
 * rig. UpdateCharacter then resolves the character from that record and rebuilds the rig for the
 * selected type, and the UpdateEquipment methods push helmet, chest, belt and colour onto it. The
 * equipment methods and the suffix helper read _CurrentAvatar and _CurrentCharacter, so they
 * depend on ConfigureCharacter and UpdateCharacter having run first. Every drawing call goes
 * through the shared _Rig reference.
 */
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio;

public class AvatarPaperDollController : ViewController {

  public enum AvatarRigType {
    FullBody,
    Torso,
    Head
  }
  private AvatarPaperDoll _CurrentAvatar;
  private AvatarCharacter _CurrentCharacter;

  public AvatarCharacter CurrentCharacter {
    get {
      return _CurrentCharacter;
    }
  }


  public AvatarRig _Rig;
  private AvatarRigType _SelectedRigType;
  public GameObject _RigObject;

  private string _RigName;

  public void ConfigureAvatar(AvatarPaperDoll avatar , AvatarRigType rigType) {
    // The rig is created from the AvatarImage prefab only when none exists yet, so repeated calls
    // reuse it, including a rig made earlier by ConfigureCharacter.
    if (_Rig == null)
    {
      var prefab = ResourceCache.sInstance.LoadAsset<GameObject>("uiprefabs/AvatarImage");
      var avatarObject = Instantiate(prefab , transform , false);
      _Rig = avatarObject.GetComponent<AvatarRig>();
    }
    // Head is the fallback part name, so a rig type other than Torso or FullBody uses the head
    // sprite.
    string avatarPart = "head";
    if (rigType == AvatarRigType.Torso) {
      avatarPart = "torso";
    }
    else if (rigType == AvatarRigType.FullBody) {
      avatarPart = "fullbody";
    }

    // The avatar is not stored; only its character field picks the sprite. Example: Torso with
    // character 1 gives CommanderDriver2/CommanderDriver2_torso, and any other character gives
    // CommanderDriver1/CommanderDriver1_torso.
    if (avatar.character == 1) {
      _Rig._AvatarImage.SetSpriteFromKey("CommanderDriver2/CommanderDriver2_" + avatarPart);
    }
    else {
      _Rig._AvatarImage.SetSpriteFromKey("CommanderDriver1/CommanderDriver1_" + avatarPart);
    }
    // Keeps the sprite's proportions instead of stretching it to the image rect.
    _Rig._AvatarImage.preserveAspect = true;

  }

  public void ConfigureCharacter(AvatarCharacter character) {

    _CurrentAvatar = ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();

    AvatarColorData colorData = new AvatarColorData();

    // Spawns a fresh full-body rig each call, named from the body type; for example, body type X
    // gives prefab XRigFullBody. _CurrentCharacter is set only by UpdateCharacter.
    string rigName = character.BodyType.ToString() + "RigFullBody";
    _RigObject = PrefabLoader.Instance.InstantiatePrefab(rigName);
    _RigObject.transform.SetParent(transform , false);
    _RigObject.transform.localScale = transform.localScale;
    RectTransform rect = _RigObject.transform as RectTransform;
    // Anchors at 0..1 with zero offsets stretch the rig to fill this controller's rect; it was
    // parented with worldPositionStays false so it takes local coordinates.
    rect.anchorMin = Vector2.zero;
    rect.anchorMax = Vector2.one;
    rect.offsetMin = Vector2.zero;
    rect.offsetMax = Vector2.zero;
    _Rig = _RigObject.GetComponent<AvatarRig>();
    LayoutRebuilder.MarkLayoutForRebuild(rect);

    string charSuffix = "";
    if (character.IsMale()) {
      charSuffix = "_male";
    }
    else {
      charSuffix = "_female";
    }

    // Head key is the character's image name plus a sex suffix, e.g. name N on a male character
    // gives N_male; the colour is the palette default, not the profile colour.
    _Rig.HeadImage = character.ImageName + charSuffix;
    _Rig.AvatarColorFullBody = colorData.DefaultColor;
  }

  /// <summary>
  /// Resolves the character from the id in _CurrentAvatar; an unknown id is logged as an error and
  /// leaves the rig untouched.
  /// </summary>
  public void UpdateCharacter() {
    _CurrentCharacter = AvatarData.GetAvatarCharacter(_CurrentAvatar.character);
    if (_CurrentCharacter != null) {
      DAS.Debug("AvatarPaperDollController.UpdateCharacter" , _CurrentCharacter.ToString());
      ConfigureAvatar();
    }
    else {
      DAS.Error("AvatarPaperDollController.UpdateCharacter.UnknownCharacter" , "id = " + _CurrentAvatar.character);
    }


  }

  private void ConfigureAvatar() {
    if (_CurrentCharacter == null) {
      return;
    }

    string rigName;
    // The prefab name is the body type plus a suffix for _SelectedRigType; a value not listed
    // falls back to the torso rig.
    switch (_SelectedRigType) {
      case AvatarRigType.FullBody:
        rigName = _CurrentCharacter.BodyType.ToString() + "RigFullBody";
        break;
      case AvatarRigType.Torso:
        rigName = _CurrentCharacter.BodyType.ToString() + "RigTorso";
        break;
      case AvatarRigType.Head:
        rigName = _CurrentCharacter.BodyType.ToString() + "RigHead";
        break;
      default:
        rigName = _CurrentCharacter.BodyType.ToString() + "RigTorso";
        break;
    }

    // Rebuilds only when the prefab name changes, destroying the old rig first so that one rig
    // stays under this controller; an unchanged name keeps the current rig and only refreshes its
    // head image.
    if (_RigName != rigName) {
      if (_RigObject) {
        Destroy(_RigObject);
        _RigObject = null;
        _Rig = null;
      }
      _RigName = rigName;
      _RigObject = PrefabLoader.Instance.InstantiatePrefab(_RigName);
      _RigObject.transform.SetParent(transform , false);
      _RigObject.transform.localScale = transform.localScale;
      RectTransform rect = _RigObject.transform as RectTransform;
      rect.anchorMin = Vector2.zero;
      rect.anchorMax = Vector2.one;
      rect.offsetMin = Vector2.zero;
      rect.offsetMax = Vector2.zero;
      LayoutRebuilder.MarkLayoutForRebuild(rect);
      _Rig = _RigObject.GetComponent<AvatarRig>();
    }

    _Rig.HeadImage = SetBodyTypeSuffix(_CurrentCharacter.ImageName);
  }

  private void SetDefaultAvatar() {
    DAS.Debug("AvatarPaperDollController.SetDefaultAvatar" , "No character data found in profile");
    var testAvatarSave = new AvatarPaperDoll(1 , 1 , 1 , 1 , 1 , 0 , 0);
    ApplicationServices.ProfileService.SetAvatarPaperDoll(testAvatarSave);
  }


  /// <summary>
  /// Maps color1 into the palette; an index at or past the count, e.g. 7 in a 5-entry palette, logs
  /// a warning and returns the default colour.
  /// </summary>
  private Color GetAvatarColor(AvatarPaperDoll inAvatar) {
    AvatarColorData testAvatarColors = new AvatarColorData();
    if (inAvatar.color1 < testAvatarColors.Colors.Count) {
      return testAvatarColors.Colors[inAvatar.color1];
    }
    else {
      DAS.Warn("GetAvatarColor.IndexOutOfRange" , "AvatarColorIdx = " + inAvatar.color1 + ", count = " + testAvatarColors.Colors.Count);
      return testAvatarColors.DefaultColor;

    }
  }

  public void UpdateEquipmentFullBody() {

    // A head id of 0 means no helmet, so the lookup is skipped and the head slot hidden. Chest and
    // belt are applied only when their lookup finds a part; otherwise the rig keeps its previous
    // images.
    var headPart = _CurrentAvatar.head != 0 ? AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Head , _CurrentAvatar.head) : null;
    if (headPart != null) {
      DAS.Debug("AvatarPaperDollController.UpdateEquipmentFullBody" , "Head Image: " + headPart.ImageName);
      _Rig.HelmetImage = headPart.ImageName;
      _Rig.SetGearSlotVisibility(EAvatarBodyPartType.Head , true);
    }
    else {
      _Rig.SetGearSlotVisibility(EAvatarBodyPartType.Head , false);
    }
    var chestPart = AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Chest , _CurrentAvatar.chest);
    if (chestPart != null) {
      _Rig.ChestImage = SetBodyTypeSuffix(chestPart.ImageName);
    }
    var beltPart = AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Belt , _CurrentAvatar.belt);
    if (beltPart != null) {
      _Rig.BeltImage = SetBodyTypeSuffix(beltPart.ImageName);
    }
    _Rig.AvatarColorFullBody = GetAvatarColor(_CurrentAvatar);

  }

  public void UpdateEquipmentTorso() {

    // Same steps as the full-body update, but chest and belt are always written and the colour
    // goes to the torso slot.
    if (_CurrentAvatar.head != 0) {
      DAS.Debug("AvatarPaperDollController.UpdateEquipmentFullBody" , "Head Image: " + AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Head , _CurrentAvatar.head).ImageName);
      _Rig.HelmetImage = AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Head , _CurrentAvatar.head).ImageName;
      _Rig.SetGearSlotVisibility(EAvatarBodyPartType.Head , true);
    }
    else {
      _Rig.SetGearSlotVisibility(EAvatarBodyPartType.Head , false);
    }
    _Rig.ChestImage = SetBodyTypeSuffix(AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Chest , _CurrentAvatar.chest).ImageName);
    _Rig.BeltImage = SetBodyTypeSuffix(AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Belt , _CurrentAvatar.belt).ImageName);
    _Rig.AvatarColorTorso = GetAvatarColor(_CurrentAvatar);

  }

  public void UpdateEquipmentHead() {

    // The head view takes only the helmet and the head colour slot; chest and belt are left alone.
    if (_CurrentAvatar.head != 0) {
      DAS.Debug("AvatarPaperDollController.UpdateEquipmentFullBody" , "Head Image: " + AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Head , _CurrentAvatar.head).ImageName);
      _Rig.HelmetImage = AvatarData.GetAvatarBodyPart(EAvatarBodyPartType.Head , _CurrentAvatar.head).ImageName;
      _Rig.SetGearSlotVisibility(EAvatarBodyPartType.Head , true);
    }
    else {
      _Rig.SetGearSlotVisibility(EAvatarBodyPartType.Head , false);
    }
    _Rig.AvatarColorHead = GetAvatarColor(_CurrentAvatar);

  }

  public void ChangeBodyColor(Color color , AvatarRigType rigType) {
    // Overrides only the colour slot of the given rig type; a type not listed restores the
    // full-body colour from the profile record and ignores color.
    switch (rigType) {
      case AvatarRigType.FullBody:
        _Rig.AvatarColorFullBody = color;
        break;
      case AvatarRigType.Torso:
        _Rig.AvatarColorTorso = color;
        break;
      case AvatarRigType.Head:
        _Rig.AvatarColorHead = color;
        break;
      default:
        _Rig.AvatarColorFullBody = GetAvatarColor(_CurrentAvatar);
        break;
    }
  }

  public void HideAllGear() {
    _Rig.HideGear();
  }

  public void Flip() {
    _Rig.FlipRig();
  }

  public void SetAlpha(float alpha) {
    _Rig.SetAlpha(alpha);
  }

  /// <summary>
  /// Relies on _CurrentCharacter from UpdateCharacter; e.g. chest_a on a female character becomes
  /// chest_a_female.
  /// </summary>
  private string SetBodyTypeSuffix(string imageName) {
    if (_CurrentCharacter.IsMale()) {
      return imageName + "_male";
    }
    else {
      return imageName + "_female";
    }
  }


}
