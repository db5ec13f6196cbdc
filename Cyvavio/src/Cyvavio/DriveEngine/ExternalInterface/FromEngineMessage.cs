/*
 * Holds one message sent from the engine as a tagged union. A single object field stores the
 * payload, and a tag records which of the many payload kinds it is. A message is either built
 * empty and given one member property, or built from a stream or reader that is handed to Unpack.
 * Each property setter stores its value and sets the tag to its own case, or to INVALID for null,
 * so assigning one member replaces whatever was there. Each getter checks the tag first and throws
 * InvalidOperationException on a mismatch, so consumers read GetTag() and branch before touching a
 * member.
 */
namespace Cyvavio.DriveEngine.ExternalInterface {

  public partial class FromEngineMessage {
    /// Dynamically allocated union variable space.
    private System.Object _state;
    /// <summary>
    /// Each setter here changes _tag and _state together: a non-null value pairs with its member's
    /// tag, and null pairs with INVALID. Starting at INVALID means a new object reports no payload,
    /// and every typed getter throws until something is stored.
    /// </summary>
    private FromEngineMessage.Tag _tag = Tag.INVALID;

    /// <summary>
    /// Leaves the union empty: GetTag() returns INVALID and GetState() returns null until a member
    /// property is assigned or Unpack is called.
    /// </summary>
    public FromEngineMessage() {
    }

    /// <summary>
    /// Decoding happens inside the constructor through Unpack, so the caller gets an object that
    /// has already been read from the stream. If Unpack throws, the exception leaves the
    /// constructor and no message object is produced.
    /// </summary>
    public FromEngineMessage(System.IO.Stream stream) {
      Unpack(stream);
    }

    /// <summary>
    /// Works like the stream overload, but lets a caller that already holds a BinaryReader pass it
    /// directly instead of the underlying stream. An exception from Unpack likewise propagates out
    /// of the constructor.
    /// </summary>
    public FromEngineMessage(System.IO.BinaryReader reader) {
      Unpack(reader);
    }

    /// <summary>
    /// Returns the tag without any check, so it is the non-throwing way to learn which member
    /// property may be read. For example, when it returns Tag.Ping, only the Ping getter succeeds
    /// and every other getter throws.
    /// </summary>
    public FromEngineMessage.Tag GetTag() { return _tag; }
    /// <summary>
    /// Returns the payload as a plain object, with no cast and no tag check, and returns null for
    /// an empty message. A caller must still consult GetTag() to know what to cast to, because two
    /// cases (newPlayerData and playerDataUpdated) share one payload type.
    /// </summary>
    public System.Object GetState() { return _state; }

    /// <summary>
    /// Every member property below follows this pattern: the getter is valid only while the tag
    /// names this member, and the setter makes this member the active one.
    /// </summary>
    public Ping Ping {
      get {
        // The tag is compared before the cast, so a wrong access fails with an
        // InvalidOperationException naming both the requested member and the stored tag's
        // ToString() text, rather than with a bare cast error. For example, reading Ping while
        // storeUpdated is set gives a message ending in "a value of type storeUpdated is stored."
        if (Tag.Ping != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"Ping\" when a value of type {0} is stored.", _tag.ToString()));
        }
        // When the value came through the Ping setter, this cast matches, because that setter only
        // accepts a Ping and the check above has confirmed the tag.
        return (Ping)_state;
      }
      set {
        // Assigning null here clears the whole union, not just this member: the tag drops to
        // INVALID and the state to null even if another member was active. So m.Ping = null on a
        // message holding storeUpdated empties it.
        _tag = (value != null) ? Tag.Ping : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Assignment replaces rather than adds. After m.Ping = p; m.DeviceConnectedAck = a;, GetTag()
    /// returns DeviceConnectedAck, the Ping getter throws, and p is no longer referenced by this
    /// message.
    /// </summary>
    public DeviceConnectedAck DeviceConnectedAck {
      get {
        if (Tag.DeviceConnectedAck != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"DeviceConnectedAck\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (DeviceConnectedAck)_state;
      }
      set {
        _tag = (value != null) ? Tag.DeviceConnectedAck : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The three debug-console ack members are separate tags, so a handler waiting on one kind must
    /// check for that exact tag. A RunDebugConsoleFuncAckMessage stored in the union makes this
    /// getter throw.
    /// </summary>
    public AllDebugConsoleVarAckMessage AllDebugConsoleVarAckMessage {
      get {
        if (Tag.AllDebugConsoleVarAckMessage != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"AllDebugConsoleVarAckMessage\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (AllDebugConsoleVarAckMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.AllDebugConsoleVarAckMessage : Tag.INVALID;
        _state = value;
      }
    }

    public RunDebugConsoleFuncAckMessage RunDebugConsoleFuncAckMessage {
      get {
        if (Tag.RunDebugConsoleFuncAckMessage != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"RunDebugConsoleFuncAckMessage\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (RunDebugConsoleFuncAckMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.RunDebugConsoleFuncAckMessage : Tag.INVALID;
        _state = value;
      }
    }

    public DebugConsoleVarAckMessage DebugConsoleVarAckMessage {
      get {
        if (Tag.DebugConsoleVarAckMessage != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"DebugConsoleVarAckMessage\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (DebugConsoleVarAckMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.DebugConsoleVarAckMessage : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// From here on, the property names start in lower case. The Tag member used in the check, the
    /// Tag member in the setter and the name in the error text are all spelled like the property.
    /// The string literal in the message has no compiler link to the property, so it must be edited
    /// by hand to stay in step on a rename.
    /// </summary>
    public NameAvailabilityCallback nameAvailabilityCallback {
      get {
        if (Tag.nameAvailabilityCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"nameAvailabilityCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (NameAvailabilityCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.nameAvailabilityCallback : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The account callbacks below (created, login, updated, logout, patched and the others) are
    /// each their own case, so at most one of them is present in a given message.
    /// </summary>
    public AccountCreatedCallback accountCreatedCallback {
      get {
        if (Tag.accountCreatedCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"accountCreatedCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (AccountCreatedCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.accountCreatedCallback : Tag.INVALID;
        _state = value;
      }
    }

    public AccountLoginCallback accountLoginCallback {
      get {
        if (Tag.accountLoginCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"accountLoginCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (AccountLoginCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.accountLoginCallback : Tag.INVALID;
        _state = value;
      }
    }

    public AccountUpdatedCallback accountUpdatedCallback {
      get {
        if (Tag.accountUpdatedCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"accountUpdatedCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (AccountUpdatedCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.accountUpdatedCallback : Tag.INVALID;
        _state = value;
      }
    }

    public AccountLogoutCallback accountLogoutCallback {
      get {
        if (Tag.accountLogoutCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"accountLogoutCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (AccountLogoutCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.accountLogoutCallback : Tag.INVALID;
        _state = value;
      }
    }

    public SavedDriversCallback savedDriversCallback {
      get {
        if (Tag.savedDriversCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"savedDriversCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (SavedDriversCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.savedDriversCallback : Tag.INVALID;
        _state = value;
      }
    }

    public NameSuggestionsCallback nameSuggestionsCallback {
      get {
        if (Tag.nameSuggestionsCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"nameSuggestionsCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (NameSuggestionsCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.nameSuggestionsCallback : Tag.INVALID;
        _state = value;
      }
    }

    public AccountPatchedCallback accountPatchedCallback {
      get {
        if (Tag.accountPatchedCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"accountPatchedCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (AccountPatchedCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.accountPatchedCallback : Tag.INVALID;
        _state = value;
      }
    }

    public ForgotPasswordCallback forgotPasswordCallback {
      get {
        if (Tag.forgotPasswordCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"forgotPasswordCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (ForgotPasswordCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.forgotPasswordCallback : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// An out-of-range read is reported only through the exception; there is no TryGet form here,
    /// so GetTag() is the check to use before reading storeUpdated.
    /// </summary>
    public StoreUpdated storeUpdated {
      get {
        if (Tag.storeUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"storeUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (StoreUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.storeUpdated : Tag.INVALID;
        _state = value;
      }
    }

    public CartUpdated cartUpdated {
      get {
        if (Tag.cartUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"cartUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (CartUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.cartUpdated : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Setting m.emailCartCallback = null on a message holding cartUpdated leaves GetTag() at
    /// INVALID. A later read of m.cartUpdated then throws, with INVALID named in the message text.
    /// </summary>
    public EmailCartCallback emailCartCallback {
      get {
        if (Tag.emailCartCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"emailCartCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (EmailCartCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.emailCartCallback : Tag.INVALID;
        _state = value;
      }
    }

    public TestDeepLinkReceived testDeepLinkReceived {
      get {
        if (Tag.testDeepLinkReceived != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"testDeepLinkReceived\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (TestDeepLinkReceived)_state;
      }
      set {
        _tag = (value != null) ? Tag.testDeepLinkReceived : Tag.INVALID;
        _state = value;
      }
    }

    public FetchCartUrlCallback fetchCartUrlCallback {
      get {
        if (Tag.fetchCartUrlCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"fetchCartUrlCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (FetchCartUrlCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.fetchCartUrlCallback : Tag.INVALID;
        _state = value;
      }
    }

    public FunnelIdUpdated funnelIdUpdated {
      get {
        if (Tag.funnelIdUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"funnelIdUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (FunnelIdUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.funnelIdUpdated : Tag.INVALID;
        _state = value;
      }
    }

    public PaymentCapabilitiesCallback paymentCapabilitiesCallback {
      get {
        if (Tag.paymentCapabilitiesCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"paymentCapabilitiesCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (PaymentCapabilitiesCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.paymentCapabilitiesCallback : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// A getter call has no side effects: reading applePayCompletedCallback twice returns the same
    /// stored object both times, and a failed read leaves both the tag and the state unchanged.
    /// </summary>
    public ApplePayCompletedCallback applePayCompletedCallback {
      get {
        if (Tag.applePayCompletedCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"applePayCompletedCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (ApplePayCompletedCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.applePayCompletedCallback : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The error text is built with String.Format only on the throwing path, so successful reads of
    /// this or any other member do no string work.
    /// </summary>
    public VirtualRewardsForSkuCallback virtualRewardsForSkuCallback {
      get {
        if (Tag.virtualRewardsForSkuCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"virtualRewardsForSkuCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (VirtualRewardsForSkuCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.virtualRewardsForSkuCallback : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The setter does not inspect the contents of the value it receives; any non-null
    /// DidUserMakePurchaseCallback is accepted and becomes the active case.
    /// </summary>
    public DidUserMakePurchaseCallback didUserMakePurchaseCallback {
      get {
        if (Tag.didUserMakePurchaseCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"didUserMakePurchaseCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (DidUserMakePurchaseCallback)_state;
      }
      set {
        _tag = (value != null) ? Tag.didUserMakePurchaseCallback : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// A handler that only needs to know this case occurred can test GetTag() ==
    /// Tag.virtualRewardsAlreadyRedeemedCallback without reading the property or casting
    /// GetState().
    /// </summary>
    public CLAD.Void virtualRewardsAlreadyRedeemedCallback {
      get {
        if (Tag.virtualRewardsAlreadyRedeemedCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"virtualRewardsAlreadyRedeemedCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (CLAD.Void)_state;
      }
      set {
        _tag = (value != null) ? Tag.virtualRewardsAlreadyRedeemedCallback : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Here the tag name (updateCommanderInfoCallback) differs from the payload type name
    /// (UpdateCommanderInfo). Dispatch code therefore has to switch on GetTag() rather than on
    /// names derived from GetState()'s runtime type.
    /// </summary>
    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateCommanderInfo updateCommanderInfoCallback {
      get {
        if (Tag.updateCommanderInfoCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateCommanderInfoCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateCommanderInfo)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateCommanderInfoCallback : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateAchievements updateAchievementsCallback {
      get {
        if (Tag.updateAchievementsCallback != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateAchievementsCallback\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateAchievements)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateAchievementsCallback : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameItems updateGameItems {
      get {
        if (Tag.updateGameItems != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateGameItems\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameItems)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateGameItems : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameUpgrades updateGameUpgrades {
      get {
        if (Tag.updateGameUpgrades != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateGameUpgrades\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameUpgrades)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateGameUpgrades : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateLootDrops updateLootDrops {
      get {
        if (Tag.updateLootDrops != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateLootDrops\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateLootDrops)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateLootDrops : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateMedals updateMedals {
      get {
        if (Tag.updateMedals != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateMedals\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateMedals)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateMedals : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateAvatarMetaData updateAvatarMetaData {
      get {
        if (Tag.updateAvatarMetaData != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateAvatarMetaData\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateAvatarMetaData)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateAvatarMetaData : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameTypes updateGameTypes {
      get {
        if (Tag.updateGameTypes != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateGameTypes\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateGameTypes)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateGameTypes : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateVehicleTypes updateVehicleTypes {
      get {
        if (Tag.updateVehicleTypes != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateVehicleTypes\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateVehicleTypes)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateVehicleTypes : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Again the tag and the type differ: tag updateMapFileList stores a MetaGame.MapFileList, and
    /// the cast in the getter uses that type, not one named after the tag.
    /// </summary>
    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.MapFileList updateMapFileList {
      get {
        if (Tag.updateMapFileList != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"updateMapFileList\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.MetaGame.MapFileList)_state;
      }
      set {
        _tag = (value != null) ? Tag.updateMapFileList : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// newPlayerData and the next member, playerDataUpdated, both hold a PlayerData, so the
    /// object's type alone cannot tell them apart. Reading playerDataUpdated on a message tagged
    /// newPlayerData throws even though the cast itself would succeed.
    /// </summary>
    public Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData newPlayerData {
      get {
        if (Tag.newPlayerData != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"newPlayerData\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData)_state;
      }
      set {
        _tag = (value != null) ? Tag.newPlayerData : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Assigning a PlayerData here after newPlayerData was set changes the tag to
    /// playerDataUpdated. Even if the same instance is assigned, newPlayerData then throws, because
    /// only the tag, not the object, decides which property is readable.
    /// </summary>
    public Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData playerDataUpdated {
      get {
        if (Tag.playerDataUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"playerDataUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerData)_state;
      }
      set {
        _tag = (value != null) ? Tag.playerDataUpdated : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// clientIdUpdated carries a PlayerId rather than a full PlayerData, so a handler switching on
    /// GetTag() must cast GetState() to PlayerId for this case.
    /// </summary>
    public Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId clientIdUpdated {
      get {
        if (Tag.clientIdUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"clientIdUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerId)_state;
      }
      set {
        _tag = (value != null) ? Tag.clientIdUpdated : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionStateUpdate playerConnectionStateChanged {
      get {
        if (Tag.playerConnectionStateChanged != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"playerConnectionStateChanged\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerConnectionStateUpdate)_state;
      }
      set {
        _tag = (value != null) ? Tag.playerConnectionStateChanged : Tag.INVALID;
        _state = value;
      }
    }

    public Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerAvatarUpdate playerAvatarChanged {
      get {
        if (Tag.playerAvatarChanged != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"playerAvatarChanged\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.ExternalInterface.PlayerService.PlayerAvatarUpdate)_state;
      }
      set {
        _tag = (value != null) ? Tag.playerAvatarChanged : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The payload type comes from the NetworkService namespace rather than ExternalInterface; the
    /// union itself places no constraint on a payload's type beyond the cast in its own getter.
    /// </summary>
    public Cyvavio.DriveEngine.NetworkService.VehicleLoadout vehicleLoadout {
      get {
        if (Tag.vehicleLoadout != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"vehicleLoadout\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (Cyvavio.DriveEngine.NetworkService.VehicleLoadout)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleLoadout : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// This class checks only its own tag for bsMessage; anything inside the stored BsMessage has
    /// to be examined through that object after this getter returns it.
    /// </summary>
    public BaseStation.Clad.BsMessage bsMessage {
      get {
        if (Tag.bsMessage != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"bsMessage\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (BaseStation.Clad.BsMessage)_state;
      }
      set {
        _tag = (value != null) ? Tag.bsMessage : Tag.INVALID;
        _state = value;
      }
    }

    public EnergyUpdated energyUpdated {
      get {
        if (Tag.energyUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"energyUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (EnergyUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.energyUpdated : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// energySlicesValuesUpdate and energyUpdated above are distinct cases, with payload types from
    /// different namespaces, so a consumer interested in both receives them under separate tags.
    /// </summary>
    public BaseStation.EnergySlicesValuesUpdate energySlicesValuesUpdate {
      get {
        if (Tag.energySlicesValuesUpdate != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"energySlicesValuesUpdate\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (BaseStation.EnergySlicesValuesUpdate)_state;
      }
      set {
        _tag = (value != null) ? Tag.energySlicesValuesUpdate : Tag.INVALID;
        _state = value;
      }
    }

    public VehicleDisabled vehicleDisabled {
      get {
        if (Tag.vehicleDisabled != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"vehicleDisabled\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (VehicleDisabled)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleDisabled : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// itemListUpdated and the next member, itemUpdated, are distinct cases with distinct payload
    /// types; one message holds at most one of them.
    /// </summary>
    public ItemListUpdated itemListUpdated {
      get {
        if (Tag.itemListUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"itemListUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (ItemListUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.itemListUpdated : Tag.INVALID;
        _state = value;
      }
    }

    public ItemUpdated itemUpdated {
      get {
        if (Tag.itemUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"itemUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (ItemUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.itemUpdated : Tag.INVALID;
        _state = value;
      }
    }

    public SwitchItemBay switchItemBay {
      get {
        if (Tag.switchItemBay != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"switchItemBay\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (SwitchItemBay)_state;
      }
      set {
        _tag = (value != null) ? Tag.switchItemBay : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// switchItemBay above and bayUpdated are separate cases, so one message never carries both a
    /// bay switch and a bay update.
    /// </summary>
    public BayUpdated bayUpdated {
      get {
        if (Tag.bayUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"bayUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (BayUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.bayUpdated : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Setting gamepadUpdated to a non-null value on a message built by the stream constructor
    /// replaces whatever Unpack stored there, and the previous payload can no longer be read
    /// through this message.
    /// </summary>
    public GamepadUpdated gamepadUpdated {
      get {
        if (Tag.gamepadUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"gamepadUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (GamepadUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.gamepadUpdated : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// throttleEnabled and throttleUpdated are separate tags, and the union holds one value at a
    /// time. Reporting both a change of enablement and a new throttle value therefore takes two
    /// messages.
    /// </summary>
    public ThrottleEnabled throttleEnabled {
      get {
        if (Tag.throttleEnabled != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"throttleEnabled\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (ThrottleEnabled)_state;
      }
      set {
        _tag = (value != null) ? Tag.throttleEnabled : Tag.INVALID;
        _state = value;
      }
    }

    public ThrottleUpdated throttleUpdated {
      get {
        if (Tag.throttleUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"throttleUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (ThrottleUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.throttleUpdated : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The getter throws rather than returning null when another case is stored. A test such as
    /// "m.gameEndStateUpdated != null" throws instead of answering false, so compare GetTag()
    /// instead.
    /// </summary>
    public GameEndStateUpdated gameEndStateUpdated {
      get {
        if (Tag.gameEndStateUpdated != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"gameEndStateUpdated\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (GameEndStateUpdated)_state;
      }
      set {
        _tag = (value != null) ? Tag.gameEndStateUpdated : Tag.INVALID;
        _state = value;
      }
    }

    public VehicleDelocalized vehicleDelocalized {
      get {
        if (Tag.vehicleDelocalized != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"vehicleDelocalized\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (VehicleDelocalized)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleDelocalized : Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Adding a new case means adding a Tag member and a property of this same shape. Its setter
    /// sets that new tag, and its getter checks that tag and names it in the error text.
    /// </summary>
    public VehicleBatteryLow vehicleBatteryLow {
      get {
        if (Tag.vehicleBatteryLow != _tag) {
          throw new System.InvalidOperationException(System.String.Format("Cannot access union member \"vehicleBatteryLow\" when a value of type {0} is stored.", _tag.ToString()));
        }
        return (VehicleBatteryLow)_state;
      }
      set {
        _tag = (value != null) ? Tag.vehicleBatteryLow : Tag.INVALID;
        _state = value;
      }
    }
  }
}
