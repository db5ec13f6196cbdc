using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Audio;
using Cyvavio.DriveEngine.Audio;
using System.Collections.Generic;
using Cyvavio.DriveEngine.Audio.Soundboard;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine;

/// <summary>
/// Static facade that turns menu and store button actions into UI sound events and builds
/// soundboard and debug sound-bank messages for the game engine.
/// </summary>
public class AudioController {

  /// <summary>
  /// Button-facing subset of the UI audio events. Each member except None needs a case in
  /// _UIButtonAudioEventToUIAudioEvent and its target needs an entry in uiEvents, otherwise posting
  /// it only logs a warning.
  /// </summary>
  public enum UIButtonAudioEvent {
    SelectSmall = 0,
    SelectSecondary = 1,
    SelectPrimary = 2,
    Back = 3,
    Error = 4,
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
    { UIAudioEventType.Error, GenericEvent.Play__Sfx_Ui__Error },
    { UIAudioEventType.Back, GenericEvent.Play__Sfx_Ui__Back },
    { UIAudioEventType.Close, GenericEvent.Play__Sfx_Ui__Close },
    { UIAudioEventType.ShowDetailView, GenericEvent.Play__Sfx_Ui__Detail_Page},
    { UIAudioEventType.SelectPrimary, GenericEvent.Play__Sfx_Ui__Selectprimary },
    { UIAudioEventType.SelectSmall, GenericEvent.Play__Sfx_Ui__Selectsmall },
    { UIAudioEventType.SelectSecondary, GenericEvent.Play__Sfx_Ui__Select_Secondary },
    { UIAudioEventType.SelectTiny, GenericEvent.Play__Sfx_Ui__Selecttiny },
    { UIAudioEventType.Pause, GenericEvent.Play__Sfx_Ui__Gamepad_Pause_Select },
    { UIAudioEventType.Quit, GenericEvent.Play__Sfx_Ui__Gamepad_Pause_End },
    { UIAudioEventType.Resume, GenericEvent.Play__Sfx_Ui__Gamepad_Pause_Cont },
    { UIAudioEventType.ApplePayBuy, GenericEvent.Play__Sfx_Ui__Store_Buy_With_Apple_Pay },
    { UIAudioEventType.ApplePayContinue, GenericEvent.Play__Sfx_Ui__Apple_Pay_Continue },
    { UIAudioEventType.AddToCart, GenericEvent.Play__Sfx_Ui__Store_Add_To_Cart },
    { UIAudioEventType.CheckOutOnWeb, GenericEvent.Play__Sfx_Ui__Store_Checkout_On_Web },
    { UIAudioEventType.AddItem, GenericEvent.Play__Sfx_Ui__Store_Revew_Card_Add_Item },
    { UIAudioEventType.DeleteItem, GenericEvent.Play__Sfx_Ui__Store_Revew_Card_Delete_Item },
    { UIAudioEventType.ReviewCart, GenericEvent.Play__Sfx_Ui__Store_Review_Cart },
    { UIAudioEventType.StoreTab, GenericEvent.Play__Sfx_Ui__Store_Tab },
    { UIAudioEventType.StoreTabCozmo, GenericEvent.Play__Sfx_Ui__Store_Tab_Cozmo },
    { UIAudioEventType.ItemShopBuyNow, GenericEvent.Play__Sfx_Ui__Menu_Item_Shop_Buy_Now },
    { UIAudioEventType.DirectedPlayClaim, GenericEvent.Play__Sfx_Ui__Menu_Directed_Play_Claim },
    { UIAudioEventType.EquipUpgrade, GenericEvent.Play__Sfx_Ui__Equipupgrade },
    { UIAudioEventType.UnequipUpgrade, GenericEvent.Play__Sfx_Ui__Unequipupgrade },
    { UIAudioEventType.EquipItem, GenericEvent.Play__Sfx_Ui__Equipitem },
    { UIAudioEventType.UnequipItem, GenericEvent.Play__Sfx_Ui__Unequipitem },
    { UIAudioEventType.BoxAppear, GenericEvent.Play__Sfx_Ui__Boxappear },
    { UIAudioEventType.BoxOpen, GenericEvent.Play__Sfx_Ui__Boxopen },
    { UIAudioEventType.BoxTap, GenericEvent.Play__Sfx_Ui__Boxtap },
    { UIAudioEventType.Medals, GenericEvent.Play__Sfx_Ui__Medals },
    { UIAudioEventType.MedalsFlip, GenericEvent.Play__Sfx_Ui__Medalsflip },
    { UIAudioEventType.PointsCounterLoop, GenericEvent.Play__Sfx_Ui__Pointscounterloop },
    { UIAudioEventType.PointsCounterLoopStop, GenericEvent.Stop__Sfx_Ui__Pointscounterloopstop },
    { UIAudioEventType.Star1Earned, GenericEvent.Play__Sfx_Ui__Star1Earned },
    { UIAudioEventType.Star2Earned, GenericEvent.Play__Sfx_Ui__Star2Earned },
    { UIAudioEventType.Star3Earned, GenericEvent.Play__Sfx_Ui__Star3Earned },
    { UIAudioEventType.CarLevelUp, GenericEvent.Play__Sfx_Ui__Carlevelup },
    { UIAudioEventType.PlayerRankUp, GenericEvent.Play__Sfx_Ui__Playerrankup },
    { UIAudioEventType.PlayerStarsAdd, GenericEvent.Play__Sfx_Ui__Playerstarsadd},
    { UIAudioEventType.StarEmpty, GenericEvent.Play__Sfx_Ui__Starempty },
    { UIAudioEventType.Swish, GenericEvent.Play__Sfx_Ui__Swish },
    { UIAudioEventType.BalanceCarEnable, GenericEvent.Play__Sfx_Ui__Balancecar_Enable },
    { UIAudioEventType.BalanceCarDisable, GenericEvent.Play__Sfx_Ui__Balancecar_Disable },
    { UIAudioEventType.WeaponInactive, GenericEvent.Play__Sfx_Ui__Weaponinactive },
    { UIAudioEventType.SpecialWeaponInactive, GenericEvent.Play__Sfx_Ui__Specialweaponinactive },
    { UIAudioEventType.GetToCharger, GenericEvent.Play__Sfx_Vehicle__Gettocharger_Sequence },
    { UIAudioEventType.GetToChargerInterrupt, GenericEvent.Play__Sfx_Vehicle__Gettocharger_Interrupt },
    { UIAudioEventType.RaulLoopStart, GenericEvent.Play__Sfx__Raul_Loop },
    { UIAudioEventType.RaulNewWeapon, GenericEvent.Play__Sfx__Raul_Newweapon },
    { UIAudioEventType.DrillButtonTap, GenericEvent.Play__Sfx_Vehicle__Truck_Accelerator_Engage },
    { UIAudioEventType.DrillButtonReleased, GenericEvent.Play__Sfx_Vehicle__Truck_Accelerator_Release },
    { UIAudioEventType.TrucksHorn, GenericEvent.Play__Sfx__Trucks_Gamepad_Horn },
    { UIAudioEventType.ApplePayOrderComplete, GenericEvent.Play__Sfx_Ui__Apple_Pay_Order_Complete },
    { UIAudioEventType.ApplePayReturnToGame, GenericEvent.Play__Sfx_Ui__Apple_Pay_Return_To_Game },
    { UIAudioEventType.AwardedAppearAnim, GenericEvent.Play__Sfx__Loot_Awarded_Appear_Anim },
    { UIAudioEventType.DirectPlayClaimAnim, GenericEvent.Play__Sfx_Ui__Menu_Directed_Play_Claim_Anim },
    { UIAudioEventType.TurnOnYourSound, GenericEvent.Play__Sfx__Turn_On_Your_Sound },
    { UIAudioEventType.OnboardingPopup, GenericEvent.Play__Sfx_Ui__Onboarding_Popup },
    { UIAudioEventType.OnboardingSuccess, GenericEvent.Play__Sfx_Ui__Onboarding_Success },
    { UIAudioEventType.OnboardingComplete, GenericEvent.Play__Mus__Overdrive_Onboarding_Complete }
  };

  /// <summary>
  /// Two-step lookup: button event to UIAudioEventType, then UIAudioEventType to GenericEvent. None
  /// maps to nothing and is skipped silently; any other unmapped member is logged and no sound
  /// plays.
  /// </summary>
  public static void PostUIButtonAudioEvent(UIButtonAudioEvent uiButtonAudioEvent) {
    UIAudioEventType? uIAudioEvent = _UIButtonAudioEventToUIAudioEvent(uiButtonAudioEvent);
    if (uIAudioEvent.HasValue) { 
      PostUIAudioEvent(uIAudioEvent.Value);
    }
    else if (uiButtonAudioEvent != UIButtonAudioEvent.None) {
      DAS.Warn("AudioController.PostUIButtonAudioEvent", "Missing Enum " + uiButtonAudioEvent);
    }
  }

  /// <summary>
  /// Events without an entry in uiEvents are logged and dropped rather than throwing, so a missing
  /// mapping never breaks the calling UI code.
  /// </summary>
  private static void PostUIAudioEvent(UIAudioEventType uiAudioEvent) {
    GenericEvent genericEvent;
    if (uiEvents.TryGetValue(uiAudioEvent, out genericEvent)) {
      GameAudioClient.PostUIEvent(genericEvent);
    }
    else {
      DAS.Warn("AudioController.PostUIAudioEvent", "Missing Enum " + uiAudioEvent);
    }
  }

  /// <summary>
  /// Each call builds a fresh message whose union carries only the action message; the item member
  /// is left unset.
  /// </summary>
  public static void PostSoundboardActionMessage(ActionType actionType) {
    ToEngineMessage msg = new ToEngineMessage();
    msg.soundboardMessageUnion = new SoundboardMessageUnion();
    msg.soundboardMessageUnion.actionMessage = new ActionMessage(actionType);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
  }

  /// <summary>
  /// itemId is narrowed to ushort with an unchecked cast, so ids above 65535 wrap silently, for
  /// example 65536 becomes 0 and 70000 becomes 4464.
  /// </summary>
  public static void PostSoundboardItemMessage(ItemEventType eventType = ItemEventType.Invalid, uint itemId = 0, bool isAi = false) {
    ToEngineMessage msg = new ToEngineMessage();
    msg.soundboardMessageUnion = new SoundboardMessageUnion();
    // The defaults (Invalid, 0, false) still produce and send a message; nothing here filters out
    // an Invalid event type.
    msg.soundboardMessageUnion.itemMessage = new ItemMessage(eventType, (ushort)itemId, isAi);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
  }

  /// <summary>
  /// The same message type both loads and unloads: true asks the engine to load the debug banks,
  /// false to unload them.
  /// </summary>
  public static void LoadDebugSoundbanks(bool loadBanks) {
    DAS.Info("AudioController.LoadDebugSoundbanks", "" + (!loadBanks ? "Unload" : "Load") + " Debug soundbanks");
    ToEngineMessage msg = new ToEngineMessage();
    msg.loadDebugSoundbank = new LoadDebugSoundbank(loadBanks);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
  }

  /// <summary>
  /// Returns null for None and for any member without a case, which the caller treats as no sound;
  /// a new button member must be added here to be heard.
  /// </summary>
  private static UIAudioEventType? _UIButtonAudioEventToUIAudioEvent(UIButtonAudioEvent uiButtonEvent) {
    UIAudioEventType? retVal = null;

    switch (uiButtonEvent) {
      case UIButtonAudioEvent.SelectSmall:
      retVal = UIAudioEventType.SelectSmall;
      break;
      case UIButtonAudioEvent.SelectSecondary:
      retVal = UIAudioEventType.SelectSecondary;
      break;
      case UIButtonAudioEvent.SelectPrimary:
      retVal = UIAudioEventType.SelectPrimary;
      break;
      case UIButtonAudioEvent.Back:
      retVal = UIAudioEventType.Back;
      break;
      case UIButtonAudioEvent.Error:
      retVal = UIAudioEventType.Error;
      break;
      case UIButtonAudioEvent.SelectTiny:
      retVal = UIAudioEventType.SelectTiny;
      break;
      case UIButtonAudioEvent.Close:
      retVal = UIAudioEventType.Close;
      break;
      case UIButtonAudioEvent.ShowDetailView:
      retVal = UIAudioEventType.ShowDetailView;
      break;
      case UIButtonAudioEvent.Pause:
      retVal = UIAudioEventType.Pause;
      break;
      case UIButtonAudioEvent.Quit:
      retVal = UIAudioEventType.Quit;
      break;
      case UIButtonAudioEvent.Resume:
      retVal = UIAudioEventType.Resume;
      break;
      case UIButtonAudioEvent.ApplePayBuy:
      retVal = UIAudioEventType.ApplePayBuy;
      break;
      case UIButtonAudioEvent.ApplePayContinue:
      retVal = UIAudioEventType.ApplePayContinue;
      break;
      case UIButtonAudioEvent.AddToCart:
      retVal = UIAudioEventType.AddToCart;
      break;
      case UIButtonAudioEvent.CheckOutOnWeb:
      retVal = UIAudioEventType.CheckOutOnWeb;
      break;
      case UIButtonAudioEvent.AddItem:
      retVal = UIAudioEventType.AddItem;
      break;
      case UIButtonAudioEvent.DeleteItem:
      retVal = UIAudioEventType.DeleteItem;
      break;
      case UIButtonAudioEvent.ReviewCart:
      retVal = UIAudioEventType.ReviewCart;
      break;
      case UIButtonAudioEvent.StoreTab:
      retVal = UIAudioEventType.StoreTab;
      break;
      case UIButtonAudioEvent.StoreTabCozmo:
      retVal = UIAudioEventType.StoreTabCozmo;
      break;
      case UIButtonAudioEvent.ItemShopBuyNow:
      retVal = UIAudioEventType.ItemShopBuyNow;
      break;
      case UIButtonAudioEvent.DirectedPlayClaim:
      retVal = UIAudioEventType.DirectedPlayClaim;
      break;
    }

    // Null when no case matched, since retVal starts as null and only the cases assign it.
    return retVal;
  }
}
