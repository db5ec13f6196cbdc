
/*
 * Exposes each case of the FromEngineMessage tagged union as a typed property over the shared _tag
 * and _state fields. A setter records which case is held and stores the object in _state. A getter
 * returns that object only when _tag names its own case, and otherwise throws
 * InvalidOperationException, so callers must check the tag, or already know the case, before
 * reading. The message holds one value at a time, so writing any member replaces whatever was
 * stored before.
 */
namespace Cyvavio.DriveEngine.ExternalInterface
{
  public partial class FromEngineMessage
  {
    /// <summary>
    /// Every property below repeats this pattern, so its steps are explained only here. The
    /// property name, the Tag member it tests and sets, and the string literal in the error message
    /// are three separate spellings, and all three must stay identical when a case is added or
    /// renamed.
    /// </summary>
    public VirtualRewardsReceivedCallback virtualRewardsReceivedCallback
    {
      get
      {
        // Only the tag is compared, not the stored object, so when the tag matches the stored
        // reference is returned as is.
        if (_tag != FromEngineMessage.Tag.virtualRewardsReceivedCallback)
        {
          // The message names the case being read and the stored tag's ToString text. For example,
          // reading this member right after setting gameLobbyUpdate reports gameLobbyUpdate as the
          // stored kind. After a null assignment it reports INVALID.
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "virtualRewardsReceivedCallback",
              _tag.ToString()));
        }
        else
        {
          // The cast relies on the tag and the state being written together by the matching
          // setter, which pairs this tag only with a VirtualRewardsReceivedCallback.
          return (VirtualRewardsReceivedCallback) _state;
        }
      }
      set
      {
        // A null value does not select this case. It moves the message to INVALID, so a later read
        // of any member, this one included, throws.
        _tag = (value != null) ? FromEngineMessage.Tag.virtualRewardsReceivedCallback : FromEngineMessage.Tag.INVALID;
        // State is written even when the value is null, so assigning null also drops the object
        // stored before instead of leaving it in place.
        _state = value;
      }
    }

    /// <summary>
    /// Setting this member after another one replaces it. For example, set
    /// virtualRewardsReceivedCallback and then this member, and reading
    /// virtualRewardsReceivedCallback now throws.
    /// </summary>
    public RequestProfileDataCompleted requestProfileDataCompleted
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.requestProfileDataCompleted)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "requestProfileDataCompleted",
              _tag.ToString()));
        }
        else
        {
          return (RequestProfileDataCompleted) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.requestProfileDataCompleted : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The case name and the carried type differ here: the case is
    /// requestCampaignProfileDataCallback, but the value is a CampaignProfileDataMessage. Callers
    /// therefore go by the tag name, not the type name.
    /// </summary>
    public CampaignProfileDataMessage requestCampaignProfileDataCallback
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.requestCampaignProfileDataCallback)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "requestCampaignProfileDataCallback",
              _tag.ToString()));
        }
        else
        {
          return (CampaignProfileDataMessage) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.requestCampaignProfileDataCallback : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The value is a nested ProfileDataMessages type, and the same qualified name appears both in
    /// the property type and in the cast at the return.
    /// </summary>
    public ProfileDataMessages.ProfileDataCladMessage requestProfileCladCallback
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.requestProfileCladCallback)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "requestProfileCladCallback",
              _tag.ToString()));
        }
        else
        {
          return (ProfileDataMessages.ProfileDataCladMessage) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.requestProfileCladCallback : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The fully qualified EmotionService type is written twice, in the property type and in the
    /// cast, so both must change together if that type moves.
    /// </summary>
    public Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse emotionServiceCompleteResponse
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.emotionServiceCompleteResponse)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "emotionServiceCompleteResponse",
              _tag.ToString()));
        }
        else
        {
          return (Cyvavio.DriveEngine.EmotionService.EmotionServiceCompleteResponse) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.emotionServiceCompleteResponse : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Assigning null through any other member also clears this one. For example, set
    /// gameLobbyUpdate, then set skipScanAvailable to null: the tag becomes INVALID, so reading
    /// gameLobbyUpdate throws.
    /// </summary>
    public GameLobbyUpdate gameLobbyUpdate
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.gameLobbyUpdate)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "gameLobbyUpdate",
              _tag.ToString()));
        }
        else
        {
          return (GameLobbyUpdate) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.gameLobbyUpdate : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// A matching tag never comes with a null state through this setter, because a null value never
    /// leaves the tag at gameServiceEvent.
    /// </summary>
    public GameServiceEvent gameServiceEvent
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.gameServiceEvent)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "gameServiceEvent",
              _tag.ToString()));
        }
        else
        {
          return (GameServiceEvent) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.gameServiceEvent : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The getter has no side effects, so a failed read leaves the tag and the stored object
    /// unchanged, and the caller can then read the correct member.
    /// </summary>
    public SkipScanAvailable skipScanAvailable
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.skipScanAvailable)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "skipScanAvailable",
              _tag.ToString()));
        }
        else
        {
          return (SkipScanAvailable) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.skipScanAvailable : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The case vehicleSelectResponse holds a PlayerVehicleResponse. The error text names the case,
    /// not the type.
    /// </summary>
    public PlayerVehicleResponse vehicleSelectResponse
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.vehicleSelectResponse)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "vehicleSelectResponse",
              _tag.ToString()));
        }
        else
        {
          return (PlayerVehicleResponse) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.vehicleSelectResponse : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Assigning a new featureToggles object replaces only the stored reference. The previous
    /// object is not touched here.
    /// </summary>
    public FeatureToggles featureToggles
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.featureToggles)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "featureToggles",
              _tag.ToString()));
        }
        else
        {
          return (FeatureToggles) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.featureToggles : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// Holds a CyvavioLabDef from the Cyvavio.Util namespace under the case name
    /// cyvavioLabDefinition.
    /// </summary>
    public Cyvavio.Util.CyvavioLab.CyvavioLabDef cyvavioLabDefinition
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.cyvavioLabDefinition)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "cyvavioLabDefinition",
              _tag.ToString()));
        }
        else
        {
          return (Cyvavio.Util.CyvavioLab.CyvavioLabDef) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.cyvavioLabDefinition : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The getter casts to BaseStation.PlatformBase. Any instance of a derived type stored through
    /// this setter therefore comes back typed as the base.
    /// </summary>
    public BaseStation.PlatformBase platformData
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.platformData)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "platformData",
              _tag.ToString()));
        }
        else
        {
          return (BaseStation.PlatformBase) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.platformData : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The tag check must come before the cast. Reversing them would make a wrong-case read fail
    /// with an InvalidCastException instead of the descriptive message.
    /// </summary>
    public CurrentShopItemsCallback currentShopItemsCallback
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.currentShopItemsCallback)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "currentShopItemsCallback",
              _tag.ToString()));
        }
        else
        {
          return (CurrentShopItemsCallback) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.currentShopItemsCallback : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// buyItemCallback and currentShopItemsCallback are separate cases, so while one is held the
    /// other is unreadable.
    /// </summary>
    public BuyItemCallback buyItemCallback
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.buyItemCallback)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "buyItemCallback",
              _tag.ToString()));
        }
        else
        {
          return (BuyItemCallback) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.buyItemCallback : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The case checkNewItemsCoinShopCallback holds a NewItemsCoinShop.
    /// </summary>
    public NewItemsCoinShop checkNewItemsCoinShopCallback
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.checkNewItemsCoinShopCallback)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "checkNewItemsCoinShopCallback",
              _tag.ToString()));
        }
        else
        {
          return (NewItemsCoinShop) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.checkNewItemsCoinShopCallback : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// directedTaskDataSync, onDirectedTaskComplete, onGetDirectedTaskMeta and
    /// onDirectedTaskGameEventsComplete are four distinct cases, and the message holds only one of
    /// them at a time.
    /// </summary>
    public DirectedTaskDataSync directedTaskDataSync
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.directedTaskDataSync)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "directedTaskDataSync",
              _tag.ToString()));
        }
        else
        {
          return (DirectedTaskDataSync) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.directedTaskDataSync : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// A read must match the exact case that was set. Holding directedTaskDataSync does not make
    /// onDirectedTaskComplete readable.
    /// </summary>
    public OnDirectedTaskComplete onDirectedTaskComplete
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.onDirectedTaskComplete)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "onDirectedTaskComplete",
              _tag.ToString()));
        }
        else
        {
          return (OnDirectedTaskComplete) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.onDirectedTaskComplete : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    public OnGetDirectedTaskMeta onGetDirectedTaskMeta
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.onGetDirectedTaskMeta)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "onGetDirectedTaskMeta",
              _tag.ToString()));
        }
        else
        {
          return (OnGetDirectedTaskMeta) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.onGetDirectedTaskMeta : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// This case carries a CLAD.Void, but selecting it still needs a non-null CLAD.Void instance,
    /// because assigning null sets the tag to INVALID instead.
    /// </summary>
    public CLAD.Void onDirectedTaskGameEventsComplete
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.onDirectedTaskGameEventsComplete)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "onDirectedTaskGameEventsComplete",
              _tag.ToString()));
        }
        else
        {
          return (CLAD.Void) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.onDirectedTaskGameEventsComplete : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// The full AudioEngine type name is repeated in the property type and in the cast, so both
    /// must change together.
    /// </summary>
    public Cyvavio.AudioEngine.Multiplexer.AudioCallback audioCallback
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.audioCallback)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "audioCallback",
              _tag.ToString()));
        }
        else
        {
          return (Cyvavio.AudioEngine.Multiplexer.AudioCallback) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.audioCallback : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }

    /// <summary>
    /// A new case after this one needs a new Tag member plus a copy of this property with its tag,
    /// literal, type and cast all changed to match.
    /// </summary>
    public Cyvavio.DriveEngine.Audio.Soundboard.ThrottleUpdateMessage devThrottleUpdateMessage
    {
      get
      {
        if (_tag != FromEngineMessage.Tag.devThrottleUpdateMessage)
        {
          throw new System.InvalidOperationException(string.Format(
              "Cannot access union member \"{0}\" when a value of type {1} is stored.",
              "devThrottleUpdateMessage",
              _tag.ToString()));
        }
        else
        {
          return (Cyvavio.DriveEngine.Audio.Soundboard.ThrottleUpdateMessage) _state;
        }
      }
      set
      {
        _tag = (value != null) ? FromEngineMessage.Tag.devThrottleUpdateMessage : FromEngineMessage.Tag.INVALID;
        _state = value;
      }
    }
  }
}
