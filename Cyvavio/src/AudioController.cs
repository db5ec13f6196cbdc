/*
 * Turns UI button presses, soundboard requests and debug soundbank toggles into audio actions. A
 * button event takes two lookups. PostUIButtonAudioEvent first converts the UIButtonAudioEvent to
 * a UIAudioEventType with the switch in _UIButtonAudioEventToUIAudioEvent. PostUIAudioEvent then
 * finds the matching GenericEvent in the static uiEvents table and plays it through
 * GameAudioClient.PostUIEvent. The soundboard and debug methods each build one ToEngineMessage
 * with a single payload and send it through the external interface dispatcher. A mapping missing
 * at either lookup only logs a warning and plays nothing, so callers never see an exception from
 * it.
 */
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Audio;
using Cyvavio.DriveEngine.Audio;
using System.Collections.Generic;
using Cyvavio.DriveEngine.Audio.Soundboard;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine;

/// <summary>
/// Every member is static, so callers never create an instance and the uiEvents table is the only
/// state they share.
/// </summary>
public class AudioController {

  /// <summary>
  /// Adding a member here also needs a case in _UIButtonAudioEventToUIAudioEvent and a matching
  /// uiEvents entry; without them the press logs a "Missing Enum" warning at runtime instead of
  /// playing a sound.
  /// </summary>
  public enum UIButtonAudioEvent {
    /// <summary>
    /// The values are written out, so each member keeps its integer value even if the members are
    /// reordered.
    /// </summary>
    SelectSmall = 0,
    SelectSecondary = 1,
    SelectPrimary = 2,
    Back = 3,
    Error = 4,
    /// <summary>
    /// None has no case in the conversion switch and is excluded from the warning in
    /// PostUIButtonAudioEvent, so passing it plays nothing and logs nothing.
    /// </summary>
    None = 5,
    SelectTiny = 6,
    Close = 7,
    Pause = 8,
    Quit = 9,
    Resume = 10,
    ApplePayBuy = 11,
    ApplePayContinue = 12,
    AddToCart = 13,
    CheckOutOnWeb = 14,
    AddItem = 15,
    DeleteItem = 16,
    ReviewCart = 17,
    StoreTab = 18,
    StoreTabCozmo = 19,
    ItemShopBuyNow = 20,
    DirectedPlayClaim = 21,
    ShowDetailView = 22,
  }

  // map between UIAudioEvent and GenericEvent
  private static Dictionary<UIAudioEventType, GenericEvent> uiEvents = new Dictionary<UIAudioEventType, GenericEvent>() {
    { UIAudioEventType.UIError, GenericEvent.Play__Sfx_Ui__Error },
    { UIAudioEventType.ButtonBack, GenericEvent.Play__Sfx_Ui__Back },
    { UIAudioEventType.ButtonClose, GenericEvent.Play__Sfx_Ui__Close },
    { UIAudioEventType.ButtonShowDetailView, GenericEvent.Play__Sfx_Ui__Detail_Page},
    { UIAudioEventType.ButtonSelectPrimary, GenericEvent.Play__Sfx_Ui__Selectprimary },
    { UIAudioEventType.ButtonSelectSmall, GenericEvent.Play__Sfx_Ui__Selectsmall },
    { UIAudioEventType.ButtonSelectSecondary, GenericEvent.Play__Sfx_Ui__Select_Secondary },
    { UIAudioEventType.ButtonSelectTiny, GenericEvent.Play__Sfx_Ui__Selecttiny },
    { UIAudioEventType.ButtonPause, GenericEvent.Play__Sfx_Ui__Gamepad_Pause_Select },
    { UIAudioEventType.ButtonQuit, GenericEvent.Play__Sfx_Ui__Gamepad_Pause_End },
    { UIAudioEventType.ButtonResume, GenericEvent.Play__Sfx_Ui__Gamepad_Pause_Cont },
    { UIAudioEventType.ButtonApplePayBuy, GenericEvent.Play__Sfx_Ui__Store_Buy_With_Apple_Pay },
    { UIAudioEventType.ButtonApplePayContinue, GenericEvent.Play__Sfx_Ui__Apple_Pay_Continue },
    { UIAudioEventType.ButtonAddToCart, GenericEvent.Play__Sfx_Ui__Store_Add_To_Cart },
    { UIAudioEventType.ButtonCheckOutOnWeb, GenericEvent.Play__Sfx_Ui__Store_Checkout_On_Web },
    { UIAudioEventType.ButtonAddItem, GenericEvent.Play__Sfx_Ui__Store_Revew_Card_Add_Item },
    { UIAudioEventType.ButtonDeleteItem, GenericEvent.Play__Sfx_Ui__Store_Revew_Card_Delete_Item },
    { UIAudioEventType.ButtonReviewCart, GenericEvent.Play__Sfx_Ui__Store_Review_Cart },
    { UIAudioEventType.ButtonStoreTab, GenericEvent.Play__Sfx_Ui__Store_Tab },
    { UIAudioEventType.ButtonStoreTabCozmo, GenericEvent.Play__Sfx_Ui__Store_Tab_Cozmo },
    { UIAudioEventType.ButtonItemShopBuyNow, GenericEvent.Play__Sfx_Ui__Menu_Item_Shop_Buy_Now },
    { UIAudioEventType.ButtonDirectedPlayClaim, GenericEvent.Play__Sfx_Ui__Menu_Directed_Play_Claim },
    { UIAudioEventType.GarageEquipUpgrade, GenericEvent.Play__Sfx_Ui__Equipupgrade },
    { UIAudioEventType.GarageUnequipUpgrade, GenericEvent.Play__Sfx_Ui__Unequipupgrade },
    { UIAudioEventType.GarageEquipItem, GenericEvent.Play__Sfx_Ui__Equipitem },
    { UIAudioEventType.GarageUnequipItem, GenericEvent.Play__Sfx_Ui__Unequipitem },
    { UIAudioEventType.RewardBoxAppear, GenericEvent.Play__Sfx_Ui__Boxappear },
    { UIAudioEventType.RewardBoxOpen, GenericEvent.Play__Sfx_Ui__Boxopen },
    { UIAudioEventType.RewardBoxTap, GenericEvent.Play__Sfx_Ui__Boxtap },
    { UIAudioEventType.RewardMedals, GenericEvent.Play__Sfx_Ui__Medals },
    { UIAudioEventType.RewardMedalsFlip, GenericEvent.Play__Sfx_Ui__Medalsflip },
    { UIAudioEventType.RewardPointsCounterStart, GenericEvent.Play__Sfx_Ui__Pointscounterloop },
    { UIAudioEventType.RewardPointsCounterEnd, GenericEvent.Stop__Sfx_Ui__Pointscounterloopstop },
    { UIAudioEventType.RewardEarnedStar1, GenericEvent.Play__Sfx_Ui__Star1Earned },
    { UIAudioEventType.RewardEarnedStar2, GenericEvent.Play__Sfx_Ui__Star2Earned },
    { UIAudioEventType.RewardEarnedStar3, GenericEvent.Play__Sfx_Ui__Star3Earned },
    { UIAudioEventType.VehicleLevelUp, GenericEvent.Play__Sfx_Ui__Carlevelup },
    { UIAudioEventType.PlayerRankUp, GenericEvent.Play__Sfx_Ui__Playerrankup },
    { UIAudioEventType.PlayerStarsAdd, GenericEvent.Play__Sfx_Ui__Playerstarsadd},
    { UIAudioEventType.PlayerStarEmpty, GenericEvent.Play__Sfx_Ui__Starempty },
    { UIAudioEventType.ResultSwish, GenericEvent.Play__Sfx_Ui__Swish },
    { UIAudioEventType.BalanceCarEnable, GenericEvent.Play__Sfx_Ui__Balancecar_Enable },
    { UIAudioEventType.BalanceCarDisable, GenericEvent.Play__Sfx_Ui__Balancecar_Disable },
    { UIAudioEventType.WeaponInactive, GenericEvent.Play__Sfx_Ui__Weaponinactive },
    { UIAudioEventType.SpecialWeaponInactive, GenericEvent.Play__Sfx_Ui__Specialweaponinactive },
    { UIAudioEventType.VehicleGetToChargerSequence, GenericEvent.Play__Sfx_Vehicle__Gettocharger_Sequence },
    { UIAudioEventType.VehicleGetToChargerInterrupt, GenericEvent.Play__Sfx_Vehicle__Gettocharger_Interrupt },
    { UIAudioEventType.ShuffleWeaponLoopStart, GenericEvent.Play__Sfx__Raul_Loop },
    { UIAudioEventType.ShuffleWeaponLoopStop, GenericEvent.Play__Sfx__Raul_Newweapon },
    { UIAudioEventType.AcceleratorEngage, GenericEvent.Play__Sfx_Vehicle__Truck_Accelerator_Engage },
    { UIAudioEventType.AcceleratorRelease, GenericEvent.Play__Sfx_Vehicle__Truck_Accelerator_Release },
    { UIAudioEventType.TruckHorn, GenericEvent.Play__Sfx__Trucks_Gamepad_Horn },
    { UIAudioEventType.StoreApplePayOrderComplete, GenericEvent.Play__Sfx_Ui__Apple_Pay_Order_Complete },
    { UIAudioEventType.StoreApplePayReturnToGame, GenericEvent.Play__Sfx_Ui__Apple_Pay_Return_To_Game },
    { UIAudioEventType.LootAwardedAppearAnim, GenericEvent.Play__Sfx__Loot_Awarded_Appear_Anim },
    { UIAudioEventType.DirectedPlayClaimAnim, GenericEvent.Play__Sfx_Ui__Menu_Directed_Play_Claim_Anim },
    { UIAudioEventType.OnboardingTurnOnYourSound, GenericEvent.Play__Sfx__Turn_On_Your_Sound },
    { UIAudioEventType.OnboardingPopup, GenericEvent.Play__Sfx_Ui__Onboarding_Popup },
    { UIAudioEventType.Onboarding_Success, GenericEvent.Play__Sfx_Ui__Onboarding_Success },
    { UIAudioEventType.OnboardingTruckPracticeComplete, GenericEvent.Play__Mus__Overdrive_Onboarding_Complete }
  };

  /// <summary>
  /// Example: SelectPrimary converts to ButtonSelectPrimary, which the table maps to
  /// Play__Sfx_Ui__Selectprimary, and that event is posted on the UI game object.
  /// </summary>
  public static void PostUIButtonAudioEvent(UIButtonAudioEvent uiButtonAudioEvent) {
    UIAudioEventType? uIAudioEvent = _UIButtonAudioEventToUIAudioEvent(uiButtonAudioEvent);
    // A null result means the switch had no case for this value, so there is nothing to look up in
    // uiEvents.
    if (uIAudioEvent.HasValue) { 
      PostUIAudioEvent(uIAudioEvent.Value);
    }
    else if (uiButtonAudioEvent != UIButtonAudioEvent.None) {
      DAS.Warn("AudioController.PostUIButtonAudioEvent", "Missing Enum " + uiButtonAudioEvent);
    }
  }

  /// <summary>
  /// TryGetValue is used instead of the indexer, so a type missing from uiEvents logs a warning
  /// rather than throwing KeyNotFoundException.
  /// </summary>
  private static void PostUIAudioEvent(UIAudioEventType uiAudioEvent) {
    GenericEvent genericEvent;
    if (uiEvents.TryGetValue(uiAudioEvent, out genericEvent)) {
      // The play id returned by the underlying PostAudioEvent is discarded here, so no callback
      // can be unregistered for UI sounds posted this way.
      GameAudioClient.PostUIEvent(genericEvent);
    }
    else {
      DAS.Warn("AudioController.PostUIAudioEvent", "Missing Enum " + uiAudioEvent);
    }
  }

  /// <summary>
  /// Only actionMessage is set on the soundboard union, which tells the engine that this message is
  /// an action rather than an item event.
  /// </summary>
  public static void PostSoundboardActionMessage(ActionType actionType) {
    ToEngineMessage msg = new ToEngineMessage();
    msg.soundboardMessageUnion = new SoundboardMessageUnion();
    msg.soundboardMessageUnion.actionMessage = new ActionMessage(actionType);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
  }

  /// <summary>
  /// With every default the message carries ItemEventType.Invalid, item id 0 and isAi false, so
  /// callers should pass at least the event type.
  /// </summary>
  public static void PostSoundboardItemMessage(ItemEventType eventType = ItemEventType.Invalid, uint itemId = 0, bool isAi = false) {
    ToEngineMessage msg = new ToEngineMessage();
    msg.soundboardMessageUnion = new SoundboardMessageUnion();
    // In the default unchecked context the cast keeps only the low 16 bits of itemId, so 65537 is
    // sent as 1.
    msg.soundboardMessageUnion.itemMessage = new ItemMessage(eventType, (ushort)itemId, isAi);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
  }

  /// <summary>
  /// The same message type handles both directions: true loads the debug soundbanks and false
  /// unloads them. The log line reads "Load Debug soundbanks" or "Unload Debug soundbanks" to
  /// match.
  /// </summary>
  public static void LoadDebugSoundbanks(bool loadBanks) {
    DAS.Info("AudioController.LoadDebugSoundbanks", "" + (!loadBanks ? "Unload" : "Load") + " Debug soundbanks");
    ToEngineMessage msg = new ToEngineMessage();
    msg.loadDebugSoundbank = new LoadDebugSoundbank(loadBanks);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
  }

  /// <summary>
  /// Returns null for None and for any value without a case. The caller, not this method, decides
  /// whether that is worth a warning.
  /// </summary>
  private static UIAudioEventType? _UIButtonAudioEventToUIAudioEvent(UIButtonAudioEvent uiButtonEvent) {
    // The switch has no default branch, so this null start is what any unmatched value returns.
    UIAudioEventType? retVal = null;

    switch (uiButtonEvent) {
      case UIButtonAudioEvent.SelectSmall:
      retVal = UIAudioEventType.ButtonSelectSmall;
      break;
      case UIButtonAudioEvent.SelectSecondary:
      retVal = UIAudioEventType.ButtonSelectSecondary;
      break;
      case UIButtonAudioEvent.SelectPrimary:
      retVal = UIAudioEventType.ButtonSelectPrimary;
      break;
      case UIButtonAudioEvent.Back:
      retVal = UIAudioEventType.ButtonBack;
      break;
      case UIButtonAudioEvent.Error:
      retVal = UIAudioEventType.UIError;
      break;
      case UIButtonAudioEvent.SelectTiny:
      retVal = UIAudioEventType.ButtonSelectTiny;
      break;
      case UIButtonAudioEvent.Close:
      retVal = UIAudioEventType.ButtonClose;
      break;
      case UIButtonAudioEvent.ShowDetailView:
      retVal = UIAudioEventType.ButtonShowDetailView;
      break;
      case UIButtonAudioEvent.Pause:
      retVal = UIAudioEventType.ButtonPause;
      break;
      case UIButtonAudioEvent.Quit:
      retVal = UIAudioEventType.ButtonQuit;
      break;
      case UIButtonAudioEvent.Resume:
      retVal = UIAudioEventType.ButtonResume;
      break;
      case UIButtonAudioEvent.ApplePayBuy:
      retVal = UIAudioEventType.ButtonApplePayBuy;
      break;
      case UIButtonAudioEvent.ApplePayContinue:
      retVal = UIAudioEventType.ButtonApplePayContinue;
      break;
      case UIButtonAudioEvent.AddToCart:
      retVal = UIAudioEventType.ButtonAddToCart;
      break;
      case UIButtonAudioEvent.CheckOutOnWeb:
      retVal = UIAudioEventType.ButtonCheckOutOnWeb;
      break;
      case UIButtonAudioEvent.AddItem:
      retVal = UIAudioEventType.ButtonAddItem;
      break;
      case UIButtonAudioEvent.DeleteItem:
      retVal = UIAudioEventType.ButtonDeleteItem;
      break;
      case UIButtonAudioEvent.ReviewCart:
      retVal = UIAudioEventType.ButtonReviewCart;
      break;
      case UIButtonAudioEvent.StoreTab:
      retVal = UIAudioEventType.ButtonStoreTab;
      break;
      case UIButtonAudioEvent.StoreTabCozmo:
      retVal = UIAudioEventType.ButtonStoreTabCozmo;
      break;
      case UIButtonAudioEvent.ItemShopBuyNow:
      retVal = UIAudioEventType.ButtonItemShopBuyNow;
      break;
      case UIButtonAudioEvent.DirectedPlayClaim:
      retVal = UIAudioEventType.ButtonDirectedPlayClaim;
      break;
    }

    // The result is nullable because UIAudioEventType has no member that would mean "no sound".
    return retVal;
  }
}
