/*
 * Drives one slot cell of the match setup screen. It picks which state panel is visible, fills in
 * the player name and avatar, the vehicle images and the tier badge, and turns button clicks into
 * events that carry the slot id. ConfigureActions stores the slot id and wires the buttons; until
 * it runs, clicks raise no events. SetPlayer and UpdateCell look up slot data through _SlotId, so
 * they depend on ConfigureActions or SetState having stored the id first. SetState and UpdateCell
 * are two separate ways to choose the visible panel: one from a SlotState, the other from flags.
 */
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.MatchService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class MatchSetupSlotView : View {
  [SerializeField] GameObject _EmptySlotPanel;
  [SerializeField] OverdriveButton _RemovePlayerButton;
  [SerializeField] Text _UnoccupiedPlayerText;

  [Space(8)]
  [SerializeField] GameObject _IdleSlotPanel;
  [SerializeField] Text       _UnoccupiedVehicleText;

  [Space(8)]
  [SerializeField] GameObject _ConnectingSlotPanel;
  [SerializeField] OverdriveImage  _ConnectingVehicleLogoImage;
  
  [Space(8)]
  [SerializeField] GameObject     _UpdatingSlotPanel;
  [SerializeField] OverdriveImage _UpdatingVehicleLogoImage;
  [SerializeField] Slider         _UpdateProgressSlider;
  [SerializeField] Text           _UpdateText;
  
  [Space(8)]
  [SerializeField] GameObject _ReadySlotPanel;
  /// <summary>
  /// Shown by SetState for an Occupied slot that the match does not allow editing, in place of the
  /// idle panel.
  /// </summary>
  [SerializeField] GameObject _SelectingSlotPanel;
  [SerializeField] OverdriveImage _ReadyVehicleLogoImage;
  [SerializeField] OverdriveImage _VehicleImage;
  [SerializeField] Text           _VehicleLevelText;
  [SerializeField] OverdriveImage _VehicleLevelBackground;
  
  
  [Space(8)]
  [SerializeField] OverdriveImage _TierImage;
  [SerializeField] Text           _NameText;
  [SerializeField] OverdriveImage _AvatarEmptySlotImage;
  [SerializeField] OverdriveImage _AvatarImage;
  [SerializeField] AvatarPaperDollController _AvatarRig;

  [SerializeField] OverdriveButton _PlayerButton;
  [SerializeField] OverdriveButton _VehicleButton;
  [SerializeField] OverdriveButton _SwitchTeamButton;

  [SerializeField] OverdriveImage _FrameHighlight;
  
  [SerializeField] GameObject _BatteryIcon;

  /// <summary>
  /// Optional, since every use is null-checked; it is shown only while the vehicle button is
  /// interactable.
  /// </summary>
  public GameObject _TrayBackground;

  /// <summary>
  /// Each event passes _SlotId, so one listener can serve several slot views.
  /// </summary>
  public event Action<Byte> OnSlotPlayerButton;
  public event Action<Byte> OnSlotVehicleButton;
  public event Action<Byte> OnSlotSwitchTeamButton;
  public event Action<Byte> OnRemovePlayerButton;  
  
  /// <summary>
  /// SetState maps each value to exactly one panel, except Occupied, which splits into the idle or
  /// selecting panel by Match.CanEditSlot.
  /// </summary>
  public enum SlotState {
    Empty      = 0,
    Occupied   = 1,
    Connecting = 2,
    Updating   = 3,
    Ready      = 4
  }

  private Byte _SlotId;
  
  /// <summary>
  /// Read only inside SetState, so a new BlockUIForFirmware value has no effect until the next
  /// SetState call.
  /// </summary>
  private bool _BlockUI;
  
  public Byte SlotId {
    get {
      return _SlotId;
    }
  }

  public bool BlockUIForFirmware {
    set {
      _BlockUI = value;
    }
  }
  
  /// <summary>
  /// Can be called more than once; the vehicle button is reset to interactable and the tray is
  /// shown until SetState narrows it.
  /// </summary>
  public void ConfigureActions(Byte slotId) {
    _SlotId = slotId;

    _VehicleButton.interactable = true;
    
    if (_TrayBackground) {
      _TrayBackground.gameObject.SetActive(_VehicleButton.interactable);
    }
    
    // No slot lookup is made for Slot.InvalidID; the unoccupied vehicle text then keeps its
    // previous value.
    if (slotId != Slot.InvalidID) {
      Match match = new Match();
      _UnoccupiedVehicleText.text = match.GetSlot(_SlotId).IsDrone ? "#matchSetup.selectSupertruck" : "#matchSetup.selectVehicle";
    }
    
    // Clearing listeners before adding keeps repeated calls from stacking handlers, which would
    // raise an event several times per click.
    _PlayerButton.onClick.RemoveAllListeners();
    _PlayerButton.onClick.AddListener(OnPlayerButton);  
    
    _VehicleButton.onClick.RemoveAllListeners();
    _VehicleButton.onClick.AddListener(OnVehicleButton);

    _SwitchTeamButton.onClick.RemoveAllListeners();
    _SwitchTeamButton.onClick.AddListener(OnSwitchTeamButton);

    _RemovePlayerButton.onClick.RemoveAllListeners();
    _RemovePlayerButton.onClick.AddListener(OnRemovePlayer);
  }

  public void SetState(SlotState state, Byte slotId) {
    bool canEdit = false;

    _SlotId = slotId;

    Match match = new Match();
    canEdit = match.CanEditSlot(_SlotId);

    // Exactly one panel ends up active. For example, Occupied with canEdit false shows only
    // _SelectingSlotPanel.
    _EmptySlotPanel.SetActive(state == SlotState.Empty);
    _AvatarEmptySlotImage.gameObject.SetActive(state == SlotState.Empty);
    _IdleSlotPanel.SetActive(state == SlotState.Occupied  && canEdit);
    _SelectingSlotPanel.SetActive(state == SlotState.Occupied && !canEdit);
    _ConnectingSlotPanel.SetActive(state == SlotState.Connecting);
    _UpdatingSlotPanel.SetActive(state == SlotState.Updating);
    _ReadySlotPanel.SetActive(state == SlotState.Ready);

    // Vehicle choice is allowed for the invalid id, or wherever GameConfig allows it. Without
    // GameConfig, a valid id cannot choose a vehicle, and the player and remove buttons keep their
    // earlier settings.
    bool canChooseVehicle = slotId == Slot.InvalidID;
    if (ApplicationServices.GameConfig != null) {
      canChooseVehicle = canChooseVehicle || ApplicationServices.GameConfig.CanSelectVehicleForSlot(slotId);

      _PlayerButton.interactable = state != SlotState.Updating && ApplicationServices.GameConfig.CanModifyPlayerForSlot(slotId);
      // The remove button is visible for valid ids whose player may be modified; while connecting
      // or blocked it stays visible but cannot be pressed.
      bool showRemoveButton = ApplicationServices.GameConfig.CanModifyPlayerForSlot(slotId) && slotId != Slot.InvalidID;
      bool isConnecting = state == SlotState.Connecting;
      _RemovePlayerButton.interactable = !isConnecting && !_BlockUI;
      _RemovePlayerButton.gameObject.SetActive(showRemoveButton);
    }
    
    // Example: Ready with canChooseVehicle true and no block gives an interactable button and a
    // visible tray; Updating turns both off.
    _VehicleButton.interactable = state != SlotState.Connecting && state != SlotState.Updating && canChooseVehicle && !_BlockUI;
    if (_TrayBackground) {
      _TrayBackground.gameObject.SetActive(_VehicleButton.interactable);
    }
  }

  /// <summary>
  /// The team frame colour comes from a Slot built on _SlotId. Commanders and drones get a flat
  /// sprite with a placeholder key; other players get the flipped torso rig instead. If the slot
  /// has no Avatar, the rig is left unchanged.
  /// </summary>
  public void SetPlayer(Boolean teamsEnabled, string name, string avatarSpriteImageKey, string avatarPlaceholderImageKey) {
    if (gameObject == null) {
      return;
    }

    _NameText.gameObject.SetActive(true);
    _AvatarImage.gameObject.SetActive(true);

    _NameText.text = name;

    Slot slot = new Slot(_SlotId);
    _FrameHighlight.gameObject.SetActive(teamsEnabled);
    _FrameHighlight.color = slot.TeamColor;      
    
    if (slot.IsCommander || slot.IsDrone) {
      _AvatarRig.gameObject.SetActive(false);
      
      _AvatarImage.SetSpriteFromKey(avatarSpriteImageKey, avatarPlaceholderImageKey);
      _AvatarEmptySlotImage.gameObject.SetActive(false);
    } else{
      if (slot.Avatar != null) {
        _AvatarRig.ConfigureAvatar(slot.Avatar, AvatarPaperDollController.AvatarRigType.Torso);
        _AvatarRig.Flip();
        _AvatarRig.gameObject.SetActive(true);
  
        _AvatarImage.gameObject.SetActive(false);
        _AvatarEmptySlotImage.gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Tiers are 1-based: tier 1 uses badge key 0. Tier 0 gives index -1 (byte minus int is int), so
  /// it hides the badge, as does any tier past the key array.
  /// </summary>
  public void ShowTier(byte tier) {
    var index = tier - 1;
    if ((index >= 0) && (index < CommanderType.BADGE_RESOURCE_KEYS.Length)) {
      _TierImage.gameObject.SetActive(true);
      _TierImage.SetSpriteFromKey(CommanderType.BADGE_RESOURCE_KEYS[index]);
    }
    else {
      _TierImage.gameObject.SetActive(false);
    }
  }

  public void HideTier() {
    _TierImage.gameObject.SetActive(false);
  }

  public void SetVehicle(string vehicleLogoResourceKey, string vehicleSpriteResourceKey, int vehicleLevel, bool batteryLow) {
    if (gameObject == null) {
      return;
    }

		// The level background appears only for levels above 0, but the text is always set. For
		// example, level 3 gives the localized level label, a space and "3".
		_VehicleLevelBackground.gameObject.SetActive(vehicleLevel > 0);
    _VehicleLevelText.text = Localization.Get("vehicleSelect.vehicleCell.level") + " " + vehicleLevel.ToString();	
		_VehicleImage.SetSpriteFromKey(vehicleSpriteResourceKey);

    // The same logo goes to all three state panels, so the logo is already in place whichever
    // panel is shown later.
    _ConnectingVehicleLogoImage.SetSpriteFromKey(vehicleLogoResourceKey);
    _UpdatingVehicleLogoImage.SetSpriteFromKey(vehicleLogoResourceKey);
    _ReadyVehicleLogoImage.SetSpriteFromKey(vehicleLogoResourceKey);

    _BatteryIcon.SetActive(batteryLow);
  }

  public void SetFirmwareProgress(float f) {
    _UpdateProgressSlider.value = f;
  }

  public void SetTeamsEnabled(bool canSwitchTeams) {
    _SwitchTeamButton.gameObject.SetActive(canSwitchTeams);
  }

  /// <summary>
  /// Applied to the player, vehicle and switch-team buttons only.
  /// </summary>
  public void AddDasSuffix(string suffix) {
    _PlayerButton.DASSuffix =  suffix;
    _VehicleButton.DASSuffix = suffix;
    _SwitchTeamButton.DASSuffix = suffix;
  }

  /// <summary>
  /// Chooses the panel from flags by priority: no player gives Empty, a player without a vehicle
  /// gives Idle, then Updating, then Ready, and otherwise Connecting. Example: occupied player and
  /// vehicle with isUpdating and isReady both true shows the Updating panel.
  /// </summary>
  public void UpdateCell(Boolean isPlayerOccupied, string name, string avatarSpriteImageKey, Boolean isVehicleOccupied, string vehicleLogoResourceKey, string vehicleSpriteResourceKey, int vehicleLevel, Boolean canSwitchTeams, Boolean isUpdating, Boolean isReady, Boolean batteryLow) {
    // Hiding all six panels first guarantees that only the one picked below stays on.
    _EmptySlotPanel.SetActive(false);
    _IdleSlotPanel.SetActive(false);
    _ConnectingSlotPanel.SetActive(false);
    _SelectingSlotPanel.SetActive(false); 
    _UpdatingSlotPanel.SetActive(false);
    _ReadySlotPanel.SetActive(false);

    if (!isPlayerOccupied) {
      _EmptySlotPanel.SetActive(true);
    }
    else if (!isVehicleOccupied) {
      _IdleSlotPanel.SetActive(true);
    }
    else if (isUpdating) {
      _UpdatingSlotPanel.SetActive(true);
    }
    else if (isReady) {
      _ReadySlotPanel.SetActive(true);
    }
    else {
      _ConnectingSlotPanel.SetActive(true);
    }

    _NameText.gameObject.SetActive(isPlayerOccupied);
    _AvatarImage.gameObject.SetActive(isPlayerOccupied);

    if (isPlayerOccupied) {
      _NameText.text = name;

      var slot = new Slot(_SlotId);
      // Unlike SetPlayer, this branch passes no placeholder key and does not check slot.Avatar for
      // null.
      if (slot.IsCommander || slot.IsDrone) {
        _AvatarImage.SetSpriteFromKey(avatarSpriteImageKey);
      }
      else {
        _AvatarRig.ConfigureAvatar(slot.Avatar, AvatarPaperDollController.AvatarRigType.Torso);
        _AvatarRig.gameObject.SetActive(true);

        _AvatarImage.gameObject.SetActive(false);
        _AvatarEmptySlotImage.gameObject.SetActive(false);
      }
    }
    else {
      // An empty slot shows the empty-slot avatar and hides the rig, the team frame and the tier
      // badge.
      _AvatarEmptySlotImage.gameObject.SetActive(true);
      _AvatarImage.gameObject.SetActive(false);
      _AvatarRig.gameObject.SetActive(false);

      _FrameHighlight.gameObject.SetActive(false);

      HideTier();
    }

    // When no vehicle is present, the vehicle images, level and battery icon keep their previous
    // values.
    if (isVehicleOccupied) {
      // Here the level text itself is hidden at level 0, while SetVehicle toggles the background
      // instead.
      _VehicleLevelText.gameObject.SetActive(vehicleLevel > 0);
      _VehicleLevelText.text = Localization.Get("vehicleSelect.vehicleCell.level") + " " + vehicleLevel.ToString();	
			_VehicleImage.SetSpriteFromKey(vehicleSpriteResourceKey);
      _ConnectingVehicleLogoImage.SetSpriteFromKey(vehicleLogoResourceKey);
      _UpdatingVehicleLogoImage.SetSpriteFromKey(vehicleLogoResourceKey);
      _ReadyVehicleLogoImage.SetSpriteFromKey(vehicleLogoResourceKey);

      _BatteryIcon.SetActive(batteryLow);
    }

    _SwitchTeamButton.gameObject.SetActive(canSwitchTeams); 
  }

  private void OnPlayerButton() {
    DAS.Info("MatchSetupSlotView", "OnPlayerButton");

    // A null check is needed because an event with no subscribers is null.
    if (OnSlotPlayerButton != null) {
      OnSlotPlayerButton(_SlotId);
    }
  }

  private void OnRemovePlayer() {
    DAS.Info("MatchSetupSlotView", "OnRemovePlayer");

    if (OnRemovePlayerButton != null) {
      OnRemovePlayerButton(_SlotId);
    }
  }

  private void OnVehicleButton() {
    DAS.Info("MatchSetupSlotView", "OnVehicleButton");

    if (OnSlotVehicleButton != null) {
      OnSlotVehicleButton(_SlotId);
    }
  }

  private void OnSwitchTeamButton() {
    DAS.Info("MatchSetupSlotView", "OnSwitchTeamButton");
    
    if (OnSlotSwitchTeamButton != null) {
      OnSlotSwitchTeamButton(_SlotId);
    }
  }
}
