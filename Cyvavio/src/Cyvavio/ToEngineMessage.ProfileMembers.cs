/*
 * Holds at most one payload at a time and gives typed, checked access to it through one property
 * per kind of message. Every property reads and writes the same two fields, the _tag discriminator
 * and the _state object, so the members exclude one another: writing any one replaces whatever
 * another had stored. A getter compares _tag with its own tag, throws InvalidOperationException on
 * a mismatch, and only then casts _state to its type. A setter chooses the tag from whether the
 * new value is null, so assigning null leaves the message tagged INVALID rather than holding a
 * null under that member's name.
 */
using System;


namespace Cyvavio {
namespace DriveEngine {
namespace ExternalInterface {
public partial class ToEngineMessage
{
    /// <summary>
    /// Reading this property succeeds only when the most recent assignment to any member of this
    /// class was a non-null setAudioSwitchState. For example, assigning setAudioSwitchState and
    /// then postMusicTransition makes this getter throw, because _tag now holds the
    /// postMusicTransition tag and _state holds that payload.
    /// </summary>
    public Cyvavio.DriveEngine.Audio.SetAudioSwitchState setAudioSwitchState {
      get { 
      // The tag check must come before the cast. _state is shared by every member, so a cast
      // without the check would either fail with InvalidCastException or, where two members share
      // a payload type, quietly return the other member's value.
      if (_tag !=  Tag.setAudioSwitchState) {
        // The message embeds the current _tag value, which tells the caller which member actually
        // holds the payload. For example, reading this property while a postUIAudioEvent is stored
        // reports that tag.
        throw new System.InvalidOperationException("Cannot access union member \"setAudioSwitchState\" when a value of type " + _tag + " is stored.");
      }
      // Past the check, the cast matches what this property's setter stored, as long as _state is
      // only written through these setters.
      return (Cyvavio.DriveEngine.Audio.SetAudioSwitchState)_state;
      }
      set { 
        // Tag and state are written as a pair. A null value drops the tag to INVALID, and no
        // getter in this class checks for INVALID, so after a null assignment every getter here
        // throws.
        _tag = value != null ? Tag.setAudioSwitchState : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// This property works exactly like setAudioSwitchState but under its own tag. Assigning it
    /// after any other member discards that member's payload, and reading setAudioSwitchState
    /// afterwards throws.
    /// </summary>
    public Cyvavio.DriveEngine.Audio.SilenceAudioVoiceObject silenceAudioVoiceObject {
      get { 
      if (_tag !=  Tag.silenceAudioVoiceObject) {
        throw new System.InvalidOperationException("Cannot access union member \"silenceAudioVoiceObject\" when a value of type " + _tag + " is stored.");
      }
      return (Cyvavio.DriveEngine.Audio.SilenceAudioVoiceObject)_state;
      }
      set { 
        // The setter tests only the new value and never reads the old _tag. Switching to this
        // member from any other member, or from INVALID, therefore takes a single assignment with
        // no clearing step.
        _tag = value != null ? Tag.silenceAudioVoiceObject : Tag.INVALID;
        _state = value;
      }
    }
    public Cyvavio.DriveEngine.Audio.SilenceAudioSourceObject silenceAudioSourceObject {
      get { 
      // A failed check throws before anything is written, so the message keeps its current tag and
      // payload. The caller can catch the exception and read the correct member.
      if (_tag !=  Tag.silenceAudioSourceObject) {
        throw new System.InvalidOperationException("Cannot access union member \"silenceAudioSourceObject\" when a value of type " + _tag + " is stored.");
      }
      return (Cyvavio.DriveEngine.Audio.SilenceAudioSourceObject)_state;
      }
      set { 
        _tag = value != null ? Tag.silenceAudioSourceObject : Tag.INVALID;
        _state = value;
      }
    }
    public Cyvavio.DriveEngine.Audio.PostUIAudioEvent postUIAudioEvent {
      get { 
      if (_tag !=  Tag.postUIAudioEvent) {
        throw new System.InvalidOperationException("Cannot access union member \"postUIAudioEvent\" when a value of type " + _tag + " is stored.");
      }
      return (Cyvavio.DriveEngine.Audio.PostUIAudioEvent)_state;
      }
      set { 
        // Assigning null here while a postUIAudioEvent is stored does not keep the
        // postUIAudioEvent tag. The tag changes to INVALID and _state becomes null.
        _tag = value != null ? Tag.postUIAudioEvent : Tag.INVALID;
        _state = value;
      }
    }
    public Cyvavio.DriveEngine.Audio.PostAudioChannelVolume postAudioChannelVolume {
      get { 
      if (_tag !=  Tag.postAudioChannelVolume) {
        throw new System.InvalidOperationException("Cannot access union member \"postAudioChannelVolume\" when a value of type " + _tag + " is stored.");
      }
      return (Cyvavio.DriveEngine.Audio.PostAudioChannelVolume)_state;
      }
      set { 
        _tag = value != null ? Tag.postAudioChannelVolume : Tag.INVALID;
        _state = value;
      }
    }
    public Cyvavio.DriveEngine.Audio.PostMusicTransition postMusicTransition {
      get { 
      if (_tag !=  Tag.postMusicTransition) {
        throw new System.InvalidOperationException("Cannot access union member \"postMusicTransition\" when a value of type " + _tag + " is stored.");
      }
      return (Cyvavio.DriveEngine.Audio.PostMusicTransition)_state;
      }
      set { 
        _tag = value != null ? Tag.postMusicTransition : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// The payload of this member is itself a union type. Reaching an inner message takes two
    /// steps: this getter checks the outer tag, and then the value is read through
    /// AudioMessageUnion's own members. The unqualified type name is resolved from
    /// Cyvavio.DriveEngine.ExternalInterface outward.
    /// </summary>
    public AudioMessageUnion audioMessageUnion {
      get { 
      if (_tag !=  Tag.audioMessageUnion) {
        throw new System.InvalidOperationException("Cannot access union member \"audioMessageUnion\" when a value of type " + _tag + " is stored.");
      }
      return (AudioMessageUnion)_state;
      }
      set { 
        _tag = value != null ? Tag.audioMessageUnion : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// Payload types from Cyvavio.DriveEngine.Audio are written fully qualified in both the
    /// property type and the cast. Renaming or moving such a type means editing both places in each
    /// of these properties.
    /// </summary>
    public Cyvavio.DriveEngine.Audio.LoadDebugSoundbank loadDebugSoundbank {
      get { 
      if (_tag !=  Tag.loadDebugSoundbank) {
        throw new System.InvalidOperationException("Cannot access union member \"loadDebugSoundbank\" when a value of type " + _tag + " is stored.");
      }
      return (Cyvavio.DriveEngine.Audio.LoadDebugSoundbank)_state;
      }
      set { 
        _tag = value != null ? Tag.loadDebugSoundbank : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// This member is another nested union, but its type is taken from the Audio namespace. A
    /// message holding it cannot also hold audioMessageUnion, because both share _tag.
    /// </summary>
    public Cyvavio.DriveEngine.Audio.SoundboardMessageUnion soundboardMessageUnion {
      get { 
      if (_tag !=  Tag.soundboardMessageUnion) {
        throw new System.InvalidOperationException("Cannot access union member \"soundboardMessageUnion\" when a value of type " + _tag + " is stored.");
      }
      return (Cyvavio.DriveEngine.Audio.SoundboardMessageUnion)_state;
      }
      set { 
        _tag = value != null ? Tag.soundboardMessageUnion : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// Unqualified payload types such as SetKeyboardState are found by normal namespace lookup from
    /// this namespace outward. The property type and the cast must name the same type, or the
    /// getter would throw InvalidCastException even after the tag check passes.
    /// </summary>
    public SetKeyboardState setKeyboardState {
      get { 
      if (_tag !=  Tag.setKeyboardState) {
        throw new System.InvalidOperationException("Cannot access union member \"setKeyboardState\" when a value of type " + _tag + " is stored.");
      }
      return (SetKeyboardState)_state;
      }
      set { 
        _tag = value != null ? Tag.setKeyboardState : Tag.INVALID;
        _state = value;
      }
    }
    public ConsumeQuestNotice consumeQuestNotice {
      get { 
      if (_tag !=  Tag.consumeQuestNotice) {
        throw new System.InvalidOperationException("Cannot access union member \"consumeQuestNotice\" when a value of type " + _tag + " is stored.");
      }
      return (ConsumeQuestNotice)_state;
      }
      set { 
        _tag = value != null ? Tag.consumeQuestNotice : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// The getter returns whatever _state references, cast to FireEvent. The property performs no
    /// other work, so any validation of the payload has to happen before assignment or after
    /// reading.
    /// </summary>
    public FireEvent fireEvent {
      get { 
      if (_tag !=  Tag.fireEvent) {
        throw new System.InvalidOperationException("Cannot access union member \"fireEvent\" when a value of type " + _tag + " is stored.");
      }
      return (FireEvent)_state;
      }
      set { 
        _tag = value != null ? Tag.fireEvent : Tag.INVALID;
        _state = value;
      }
    }
    public RequestQuestNotices requestQuestNotices {
      get { 
      if (_tag !=  Tag.requestQuestNotices) {
        throw new System.InvalidOperationException("Cannot access union member \"requestQuestNotices\" when a value of type " + _tag + " is stored.");
      }
      return (RequestQuestNotices)_state;
      }
      set { 
        _tag = value != null ? Tag.requestQuestNotices : Tag.INVALID;
        _state = value;
      }
    }
    public RequestQuestRules requestQuestRules {
      get { 
      if (_tag !=  Tag.requestQuestRules) {
        throw new System.InvalidOperationException("Cannot access union member \"requestQuestRules\" when a value of type " + _tag + " is stored.");
      }
      return (RequestQuestRules)_state;
      }
      set { 
        _tag = value != null ? Tag.requestQuestRules : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// requestAssetUpdate and requestAssetDelete have separate tags and payload types. A message
    /// carries only one of them, so sending both takes two messages.
    /// </summary>
    public RequestAssetUpdate requestAssetUpdate {
      get { 
      if (_tag !=  Tag.requestAssetUpdate) {
        throw new System.InvalidOperationException("Cannot access union member \"requestAssetUpdate\" when a value of type " + _tag + " is stored.");
      }
      return (RequestAssetUpdate)_state;
      }
      set { 
        _tag = value != null ? Tag.requestAssetUpdate : Tag.INVALID;
        _state = value;
      }
    }
    public RequestAssetDelete requestAssetDelete {
      get { 
      if (_tag !=  Tag.requestAssetDelete) {
        throw new System.InvalidOperationException("Cannot access union member \"requestAssetDelete\" when a value of type " + _tag + " is stored.");
      }
      return (RequestAssetDelete)_state;
      }
      set { 
        _tag = value != null ? Tag.requestAssetDelete : Tag.INVALID;
        _state = value;
      }
    }
    public RequestRamsProjectStatus requestRamsProjectStatus {
      get { 
      if (_tag !=  Tag.requestRamsProjectStatus) {
        throw new System.InvalidOperationException("Cannot access union member \"requestRamsProjectStatus\" when a value of type " + _tag + " is stored.");
      }
      return (RequestRamsProjectStatus)_state;
      }
      set { 
        _tag = value != null ? Tag.requestRamsProjectStatus : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// Several members carry the same CLAD.Void payload type, so the payload alone does not say
    /// which request was meant; only _tag does. For example, a message set through
    /// requestAppMemoryUsage cannot be read through requestProfileData. The cast would succeed, but
    /// the tag check rejects the read first.
    /// </summary>
    public CLAD.Void requestAppMemoryUsage {
      get { 
      if (_tag !=  Tag.requestAppMemoryUsage) {
        throw new System.InvalidOperationException("Cannot access union member \"requestAppMemoryUsage\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        // A payload-less request still needs a non-null CLAD.Void assigned. Assigning null tags
        // the message INVALID instead of requestAppMemoryUsage.
        _tag = value != null ? Tag.requestAppMemoryUsage : Tag.INVALID;
        _state = value;
      }
    }
    public SetMissionState setMissionState {
      get { 
      if (_tag !=  Tag.setMissionState) {
        throw new System.InvalidOperationException("Cannot access union member \"setMissionState\" when a value of type " + _tag + " is stored.");
      }
      return (SetMissionState)_state;
      }
      set { 
        _tag = value != null ? Tag.setMissionState : Tag.INVALID;
        _state = value;
      }
    }
    public SetName setName {
      get { 
      if (_tag !=  Tag.setName) {
        throw new System.InvalidOperationException("Cannot access union member \"setName\" when a value of type " + _tag + " is stored.");
      }
      return (SetName)_state;
      }
      set { 
        _tag = value != null ? Tag.setName : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// As with every member, the getter throws rather than returning null when the tag differs. A
    /// caller that is unsure which member is present must either know the tag or handle
    /// InvalidOperationException.
    /// </summary>
    public AddPoints addPoints {
      get { 
      if (_tag !=  Tag.addPoints) {
        throw new System.InvalidOperationException("Cannot access union member \"addPoints\" when a value of type " + _tag + " is stored.");
      }
      return (AddPoints)_state;
      }
      set { 
        _tag = value != null ? Tag.addPoints : Tag.INVALID;
        _state = value;
      }
    }
    public SetTimesSelected setTimesSelected {
      get { 
      if (_tag !=  Tag.setTimesSelected) {
        throw new System.InvalidOperationException("Cannot access union member \"setTimesSelected\" when a value of type " + _tag + " is stored.");
      }
      return (SetTimesSelected)_state;
      }
      set { 
        _tag = value != null ? Tag.setTimesSelected : Tag.INVALID;
        _state = value;
      }
    }
    public SetAvatarPaperDoll setAvatarPaperDoll {
      get { 
      if (_tag !=  Tag.setAvatarPaperDoll) {
        throw new System.InvalidOperationException("Cannot access union member \"setAvatarPaperDoll\" when a value of type " + _tag + " is stored.");
      }
      return (SetAvatarPaperDoll)_state;
      }
      set { 
        _tag = value != null ? Tag.setAvatarPaperDoll : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// Each inventory operation from here on has its own tag and payload type. One message holds
    /// only one of them, so adding items and adding upgrades take two separate messages, each
    /// assigned through its own property.
    /// </summary>
    public AddItemsToInventory addItemsToInventory {
      get { 
      if (_tag !=  Tag.addItemsToInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"addItemsToInventory\" when a value of type " + _tag + " is stored.");
      }
      return (AddItemsToInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.addItemsToInventory : Tag.INVALID;
        _state = value;
      }
    }
    public AddUpgradesToInventory addUpgradesToInventory {
      get { 
      if (_tag !=  Tag.addUpgradesToInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"addUpgradesToInventory\" when a value of type " + _tag + " is stored.");
      }
      return (AddUpgradesToInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.addUpgradesToInventory : Tag.INVALID;
        _state = value;
      }
    }
    public RemoveItemsFromInventory removeItemsFromInventory {
      get { 
      if (_tag !=  Tag.removeItemsFromInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"removeItemsFromInventory\" when a value of type " + _tag + " is stored.");
      }
      return (RemoveItemsFromInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.removeItemsFromInventory : Tag.INVALID;
        _state = value;
      }
    }
    public RemoveUpgradesFromInventory removeUpgradesFromInventory {
      get { 
      if (_tag !=  Tag.removeUpgradesFromInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"removeUpgradesFromInventory\" when a value of type " + _tag + " is stored.");
      }
      return (RemoveUpgradesFromInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.removeUpgradesFromInventory : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// The vehicle-inventory members use tags distinct from the plain inventory members above. A
    /// payload assigned through addItemsToInventory therefore cannot be read back as
    /// addItemsToVehicleInventory, even though the operations look alike.
    /// </summary>
    public AddItemsToVehicleInventory addItemsToVehicleInventory {
      get { 
      if (_tag !=  Tag.addItemsToVehicleInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"addItemsToVehicleInventory\" when a value of type " + _tag + " is stored.");
      }
      return (AddItemsToVehicleInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.addItemsToVehicleInventory : Tag.INVALID;
        _state = value;
      }
    }
    public AddUpgradesToVehicleInventory addUpgradesToVehicleInventory {
      get { 
      if (_tag !=  Tag.addUpgradesToVehicleInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"addUpgradesToVehicleInventory\" when a value of type " + _tag + " is stored.");
      }
      return (AddUpgradesToVehicleInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.addUpgradesToVehicleInventory : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// The equip and unequip members for items and for upgrades are four independent tags.
    /// Assigning one replaces any other that was stored, so they cannot be batched into one
    /// message.
    /// </summary>
    public EquipItemsToVehicleInventory equipItemsToVehicleInventory {
      get { 
      if (_tag !=  Tag.equipItemsToVehicleInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"equipItemsToVehicleInventory\" when a value of type " + _tag + " is stored.");
      }
      return (EquipItemsToVehicleInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.equipItemsToVehicleInventory : Tag.INVALID;
        _state = value;
      }
    }
    public EquipUpgradesToVehicleInventory equipUpgradesToVehicleInventory {
      get { 
      if (_tag !=  Tag.equipUpgradesToVehicleInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"equipUpgradesToVehicleInventory\" when a value of type " + _tag + " is stored.");
      }
      return (EquipUpgradesToVehicleInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.equipUpgradesToVehicleInventory : Tag.INVALID;
        _state = value;
      }
    }
    public RemoveItemsFromVehicleInventory removeItemsFromVehicleInventory {
      get { 
      if (_tag !=  Tag.removeItemsFromVehicleInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"removeItemsFromVehicleInventory\" when a value of type " + _tag + " is stored.");
      }
      return (RemoveItemsFromVehicleInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.removeItemsFromVehicleInventory : Tag.INVALID;
        _state = value;
      }
    }
    public RemoveUpgradesFromVehicleInventory removeUpgradesFromVehicleInventory {
      get { 
      if (_tag !=  Tag.removeUpgradesFromVehicleInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"removeUpgradesFromVehicleInventory\" when a value of type " + _tag + " is stored.");
      }
      return (RemoveUpgradesFromVehicleInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.removeUpgradesFromVehicleInventory : Tag.INVALID;
        _state = value;
      }
    }
    public UnequipItemsFromVehicleInventory unequipItemsFromVehicleInventory {
      get { 
      if (_tag !=  Tag.unequipItemsFromVehicleInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"unequipItemsFromVehicleInventory\" when a value of type " + _tag + " is stored.");
      }
      return (UnequipItemsFromVehicleInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.unequipItemsFromVehicleInventory : Tag.INVALID;
        _state = value;
      }
    }
    public UnequipUpgradesFromVehicleInventory unequipUpgradesFromVehicleInventory {
      get { 
      if (_tag !=  Tag.unequipUpgradesFromVehicleInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"unequipUpgradesFromVehicleInventory\" when a value of type " + _tag + " is stored.");
      }
      return (UnequipUpgradesFromVehicleInventory)_state;
      }
      set { 
        _tag = value != null ? Tag.unequipUpgradesFromVehicleInventory : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// This is another CLAD.Void request, distinguished from requestAppMemoryUsage and the other
    /// Void members only by its tag. Probing these getters one after another costs a caught
    /// InvalidOperationException for every wrong guess.
    /// </summary>
    public CLAD.Void requestProfileData {
      get { 
      if (_tag !=  Tag.requestProfileData) {
        throw new System.InvalidOperationException("Cannot access union member \"requestProfileData\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestProfileData : Tag.INVALID;
        _state = value;
      }
    }
    public CLAD.Void requestAvatarPaperDoll {
      get { 
      if (_tag !=  Tag.requestAvatarPaperDoll) {
        throw new System.InvalidOperationException("Cannot access union member \"requestAvatarPaperDoll\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestAvatarPaperDoll : Tag.INVALID;
        _state = value;
      }
    }
    public CLAD.Void requestMissions {
      get { 
      if (_tag !=  Tag.requestMissions) {
        throw new System.InvalidOperationException("Cannot access union member \"requestMissions\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestMissions : Tag.INVALID;
        _state = value;
      }
    }
    public CLAD.Void requestItemInventory {
      get { 
      if (_tag !=  Tag.requestItemInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"requestItemInventory\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestItemInventory : Tag.INVALID;
        _state = value;
      }
    }
    public CLAD.Void requestUpgradeInventory {
      get { 
      if (_tag !=  Tag.requestUpgradeInventory) {
        throw new System.InvalidOperationException("Cannot access union member \"requestUpgradeInventory\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestUpgradeInventory : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// Unlike the CLAD.Void requests around it, requestVehicleItems carries a RequestVehicleItems
    /// payload. The setter needs a non-null object of that type for the message to be tagged
    /// requestVehicleItems.
    /// </summary>
    public RequestVehicleItems requestVehicleItems {
      get { 
      if (_tag !=  Tag.requestVehicleItems) {
        throw new System.InvalidOperationException("Cannot access union member \"requestVehicleItems\" when a value of type " + _tag + " is stored.");
      }
      return (RequestVehicleItems)_state;
      }
      set { 
        _tag = value != null ? Tag.requestVehicleItems : Tag.INVALID;
        _state = value;
      }
    }
    public RequestVehicleUpgrades requestVehicleUpgrades {
      get { 
      if (_tag !=  Tag.requestVehicleUpgrades) {
        throw new System.InvalidOperationException("Cannot access union member \"requestVehicleUpgrades\" when a value of type " + _tag + " is stored.");
      }
      return (RequestVehicleUpgrades)_state;
      }
      set { 
        _tag = value != null ? Tag.requestVehicleUpgrades : Tag.INVALID;
        _state = value;
      }
    }
    public CLAD.Void requestAllVehicleProfileData {
      get { 
      if (_tag !=  Tag.requestAllVehicleProfileData) {
        throw new System.InvalidOperationException("Cannot access union member \"requestAllVehicleProfileData\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestAllVehicleProfileData : Tag.INVALID;
        _state = value;
      }
    }
    public CLAD.Void requestAllCommanderRewardData {
      get { 
      if (_tag !=  Tag.requestAllCommanderRewardData) {
        throw new System.InvalidOperationException("Cannot access union member \"requestAllCommanderRewardData\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestAllCommanderRewardData : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// requestAllCommanderRewardData carries only CLAD.Void, while requestOneCommanderRewardData
    /// carries its own payload type. The two are independent tags, and reading one while the other
    /// is stored throws.
    /// </summary>
    public RequestOneCommanderRewardData requestOneCommanderRewardData {
      get { 
      if (_tag !=  Tag.requestOneCommanderRewardData) {
        throw new System.InvalidOperationException("Cannot access union member \"requestOneCommanderRewardData\" when a value of type " + _tag + " is stored.");
      }
      return (RequestOneCommanderRewardData)_state;
      }
      set { 
        _tag = value != null ? Tag.requestOneCommanderRewardData : Tag.INVALID;
        _state = value;
      }
    }
    public CLAD.Void requestLocalPlayerCommanderStars {
      get { 
      if (_tag !=  Tag.requestLocalPlayerCommanderStars) {
        throw new System.InvalidOperationException("Cannot access union member \"requestLocalPlayerCommanderStars\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestLocalPlayerCommanderStars : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// requestOpenLootDrop and requestOpenLooseLootDrop have different tags and payload types. A
    /// value stored through one cannot be read through the other, even when a caller treats them
    /// alike.
    /// </summary>
    public RequestOpenLootDrop requestOpenLootDrop {
      get { 
      if (_tag !=  Tag.requestOpenLootDrop) {
        throw new System.InvalidOperationException("Cannot access union member \"requestOpenLootDrop\" when a value of type " + _tag + " is stored.");
      }
      return (RequestOpenLootDrop)_state;
      }
      set { 
        _tag = value != null ? Tag.requestOpenLootDrop : Tag.INVALID;
        _state = value;
      }
    }
    public CLAD.Void requestAllLooseLootData {
      get { 
      if (_tag !=  Tag.requestAllLooseLootData) {
        throw new System.InvalidOperationException("Cannot access union member \"requestAllLooseLootData\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestAllLooseLootData : Tag.INVALID;
        _state = value;
      }
    }
    public RequestOpenLooseLootDrop requestOpenLooseLootDrop {
      get { 
      if (_tag !=  Tag.requestOpenLooseLootDrop) {
        throw new System.InvalidOperationException("Cannot access union member \"requestOpenLooseLootDrop\" when a value of type " + _tag + " is stored.");
      }
      return (RequestOpenLooseLootDrop)_state;
      }
      set { 
        _tag = value != null ? Tag.requestOpenLooseLootDrop : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// itemNoLongerNew and upgradeNoLongerNew follow the same rule: one tag each, one payload at a
    /// time, and null on assignment yields INVALID.
    /// </summary>
    public ItemNoLongerNew itemNoLongerNew {
      get { 
      if (_tag !=  Tag.itemNoLongerNew) {
        throw new System.InvalidOperationException("Cannot access union member \"itemNoLongerNew\" when a value of type " + _tag + " is stored.");
      }
      return (ItemNoLongerNew)_state;
      }
      set { 
        _tag = value != null ? Tag.itemNoLongerNew : Tag.INVALID;
        _state = value;
      }
    }
    public UpgradeNoLongerNew upgradeNoLongerNew {
      get { 
      if (_tag !=  Tag.upgradeNoLongerNew) {
        throw new System.InvalidOperationException("Cannot access union member \"upgradeNoLongerNew\" when a value of type " + _tag + " is stored.");
      }
      return (UpgradeNoLongerNew)_state;
      }
      set { 
        _tag = value != null ? Tag.upgradeNoLongerNew : Tag.INVALID;
        _state = value;
      }
    }
    public SetAutosaveEnabled setAutosaveEnabled {
      get { 
      if (_tag !=  Tag.setAutosaveEnabled) {
        throw new System.InvalidOperationException("Cannot access union member \"setAutosaveEnabled\" when a value of type " + _tag + " is stored.");
      }
      return (SetAutosaveEnabled)_state;
      }
      set { 
        _tag = value != null ? Tag.setAutosaveEnabled : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// requestSaveProfile carries only CLAD.Void, so the setter's non-null check is the sole thing
    /// that turns an assignment into a valid request. A null leaves the message tagged INVALID.
    /// </summary>
    public CLAD.Void requestSaveProfile {
      get { 
      if (_tag !=  Tag.requestSaveProfile) {
        throw new System.InvalidOperationException("Cannot access union member \"requestSaveProfile\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestSaveProfile : Tag.INVALID;
        _state = value;
      }
    }
    public CLAD.Void requestPlayerStats {
      get { 
      if (_tag !=  Tag.requestPlayerStats) {
        throw new System.InvalidOperationException("Cannot access union member \"requestPlayerStats\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        _tag = value != null ? Tag.requestPlayerStats : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// The getter returns whatever SendPlayerSettings object was assigned. Nothing here checks the
    /// contents of the settings, only that the tag matches.
    /// </summary>
    public SendPlayerSettings sendPlayerSettings {
      get { 
      if (_tag !=  Tag.sendPlayerSettings) {
        throw new System.InvalidOperationException("Cannot access union member \"sendPlayerSettings\" when a value of type " + _tag + " is stored.");
      }
      return (SendPlayerSettings)_state;
      }
      set { 
        _tag = value != null ? Tag.sendPlayerSettings : Tag.INVALID;
        _state = value;
      }
    }
    public UpdateHasSeenTraining updateHasSeenTraining {
      get { 
      if (_tag !=  Tag.updateHasSeenTraining) {
        throw new System.InvalidOperationException("Cannot access union member \"updateHasSeenTraining\" when a value of type " + _tag + " is stored.");
      }
      return (UpdateHasSeenTraining)_state;
      }
      set { 
        _tag = value != null ? Tag.updateHasSeenTraining : Tag.INVALID;
        _state = value;
      }
    }
    public AddTrainingModuleAsCompleted addTrainingModuleAsCompleted {
      get { 
      if (_tag !=  Tag.addTrainingModuleAsCompleted) {
        throw new System.InvalidOperationException("Cannot access union member \"addTrainingModuleAsCompleted\" when a value of type " + _tag + " is stored.");
      }
      return (AddTrainingModuleAsCompleted)_state;
      }
      set { 
        _tag = value != null ? Tag.addTrainingModuleAsCompleted : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// The property name and the payload type differ here. The member is
    /// saveCampaignProfileDataMessage, but the stored value is a CampaignProfileDataMessage, so
    /// only the tag records which operation the message represents.
    /// </summary>
    public CampaignProfileDataMessage saveCampaignProfileDataMessage {
      get { 
      if (_tag !=  Tag.saveCampaignProfileDataMessage) {
        throw new System.InvalidOperationException("Cannot access union member \"saveCampaignProfileDataMessage\" when a value of type " + _tag + " is stored.");
      }
      return (CampaignProfileDataMessage)_state;
      }
      set { 
        _tag = value != null ? Tag.saveCampaignProfileDataMessage : Tag.INVALID;
        _state = value;
      }
    }
    /// <summary>
    /// The matching request carries no campaign data, only CLAD.Void. Reading
    /// saveCampaignProfileDataMessage while this member is stored throws, even though the names are
    /// related.
    /// </summary>
    public CLAD.Void requestCampaignProfileDataMessage {
      get { 
      if (_tag !=  Tag.requestCampaignProfileDataMessage) {
        throw new System.InvalidOperationException("Cannot access union member \"requestCampaignProfileDataMessage\" when a value of type " + _tag + " is stored.");
      }
      return (CLAD.Void)_state;
      }
      set { 
        // As with every setter in the class, assigning null here tags the message INVALID. A later
        // read of requestCampaignProfileDataMessage then throws, even though it was the last
        // member assigned.
        _tag = value != null ? Tag.requestCampaignProfileDataMessage : Tag.INVALID;
        _state = value;
      }
    }
}


}
}
}
