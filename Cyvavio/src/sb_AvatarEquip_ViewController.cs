/*
 * Lists the options for one avatar body part slot and applies picks to the in-memory paper doll.
 * On entry the slot comes from the segue data, defaulting to Head. The binding and datasource then
 * get the character's gender, the slot, the paper doll and the id now in that slot, and only after
 * that is the list refreshed. A picked character replaces the character and resets the head, while
 * a picked part is written to its slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI;
using Cyvavio;

public class sb_AvatarEquip_ViewController : ViewController {

  [SerializeField]
  private ListView _GearListView;
  [SerializeField]
  private AvatarPaperDollController _Paperdoll;

  public EAvatarBodyPartType bodyPartType;

  private AvatarBodyPart _SelectedPart;
  private AvatarPaperDoll _CurrentAvatar;
  private AvatarEquipListCellBinding _Binding;

  protected override void WillTransitionIn() {
    // get the data passed over from the avatar_detail segue
    object[] data = GetData();
    // avatar_detail passes a one-element array holding the slot. Without that data the slot
    // defaults to Head.
    if (data != null && data.Length > 0) {
      bodyPartType = (EAvatarBodyPartType)data[0];
    }
    else {
      bodyPartType = EAvatarBodyPartType.Head;
    }

    _CurrentAvatar = ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();

    AvatarCharacter currentCharacter = AvatarData.GetAvatarCharacter(_CurrentAvatar.character);
    _Binding = (AvatarEquipListCellBinding)_GearListView.CellBinding;
    _Binding.isMaleCharacter = currentCharacter.IsMale();

    AvatarEquipListDatasource datasource = (AvatarEquipListDatasource)_GearListView.DataSource;
    datasource.isMale = currentCharacter.IsMale();
    datasource.TypeId = bodyPartType;

    _Binding.DidSelectItemCell += ReceivedDidSelectItemCell;

    // Example: Chest gives the title "SELECT CHEST".
    Title = string.Format("SELECT {0}", bodyPartType.ToString().ToUpper());

    _Paperdoll.ConfigureAvatar(_CurrentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);

    datasource.Paperdoll = _CurrentAvatar;

    // The binding is told the id already equipped in this slot. A slot type the switch does not
    // handle gives 0.
    _Binding.playerItemId = GetCurrentPlayerItemForSlot();

    _Binding.partType = bodyPartType;

    string eventName = "ui.profile.customize.change_gear";
    string eventValue = bodyPartType.ToString();
    Dictionary<string, string> eventMap = new Dictionary<string, string>();
    eventMap.Add("$data", _Binding.playerItemId.ToString());
    DAS.Event(eventName, eventValue, eventMap);

    ((AvatarEquipListDatasource)_GearListView.DataSource).UpdateData();

    // The selected row is applied only once the list reports layout, using the index the binding
    // holds at that point.
    _GearListView.OnLayoutListView += HandleLayoutComplete;
  }

  private void HandleLayoutComplete() {
    _GearListView.SelectItemAtIndexPath(_Binding.SelectedIndex);
    _GearListView.ScrollToIndex(_Binding.SelectedIndex, 40f);
  }

  void ReceivedDidSelectItemCell(object part, IndexPath path) {
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
    AvatarEquipListCellBinding typedBinding = (AvatarEquipListCellBinding)_GearListView.CellBinding;
      
    if (part is AvatarCharacter) {
      AvatarCharacter character = (AvatarCharacter)part;
      _CurrentAvatar.character = character.Id;
      // Resetting head to 0 drops head gear on a character change, which the detail screen shows
      // as the character's default portrait.
      _CurrentAvatar.head = 0;
      DAS.Event("ui.profile.customize.change_character.select", character.Id.ToString());
      // Re-read after the change so the binding marks the slot's current id, which is 0 when the
      // slot is Head.
      typedBinding.playerItemId = GetCurrentPlayerItemForSlot();
      _Paperdoll.ConfigureAvatar(_CurrentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);
      _GearListView.SelectItemAtIndexPath(path);
    }
    else if (part is AvatarBodyPart) {
      _SelectedPart = (AvatarBodyPart)part;
      UpdateProfileAvatar();
      typedBinding.playerItemId = GetCurrentPlayerItemForSlot();
      string eventName = "ui.profile.customize.change_gear.select";
      string eventValue = _SelectedPart.Name;
      Dictionary<string, string> eventMap = new Dictionary<string, string>();
      eventMap.Add("$data", typedBinding.playerItemId.ToString());
      DAS.Event(eventName, eventValue, eventMap);
      _Paperdoll.ConfigureAvatar(_CurrentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);
      _GearListView.SelectItemAtIndexPath(path);
    }
  }

  /// <summary>
  /// Only Head, Chest, Gloves and Belt are written. Any other slot type leaves the paper doll
  /// unchanged.
  /// </summary>
  void UpdateProfileAvatar() {
    switch (bodyPartType) {
    case EAvatarBodyPartType.Head:
      _CurrentAvatar.head = _SelectedPart.Id;
      break;
    case EAvatarBodyPartType.Chest:
      _CurrentAvatar.chest = _SelectedPart.Id;
      break;
    case EAvatarBodyPartType.Gloves:
      _CurrentAvatar.gloves = _SelectedPart.Id;
      break;
    case EAvatarBodyPartType.Belt:
      _CurrentAvatar.belt = _SelectedPart.Id;
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// Mirrors UpdateProfileAvatar: returns the id stored for the current slot, or 0 for any other
  /// slot type.
  /// </summary>
  private ushort GetCurrentPlayerItemForSlot() {
    ushort result = 0;
    switch (bodyPartType) {
    case EAvatarBodyPartType.Head:
      result = _CurrentAvatar.head;
      break;
    case EAvatarBodyPartType.Chest:
      result = _CurrentAvatar.chest;
      break;
    case EAvatarBodyPartType.Gloves:
      result = _CurrentAvatar.gloves;
      break;
    case EAvatarBodyPartType.Belt:
      result = _CurrentAvatar.belt;
      break;
    default:
      break;
    }
    return result;
  }
}
