// The kinds of directed-task events and their modifiers, read and written as one byte by
// DirectedTaskPrimaryEvent and DirectedTaskEventModifier (DirectedTaskEvent.cs). The engine's data
// defines their wire values; here they are numbered in order.
public enum DirectedTaskPrimaryType : byte
{
  COIN_SHOP_UI_TOUR,
  CreateAccount,
  CustomizeProfile,
  DisableCommander,
  DisableVehicle,
  DrivePowerUpAround,
  EarnMedal,
  EquipItem,
  EquipUpgrade,
  HostGame,
  JoinGame,
  Navigation__ItemShop,
  PlayGameType,
  PurchaseItemShop,
  Store,
  StorePurchase,
  TestPrimaryEvent,
  UIInteractionCompleted,
  VIEW_GUIDE_SCREEN,
  ViewMissionDetail,
  VisitFeature,
  WinGameType,
}

public enum DirectedTaskSecondaryType : byte
{
  AgainstCommander,
  AgainstVehicle,
  LeadingBy,
  MinimumStars,
  OnTrack,
  TestPrimaryToSecondarySecondaryEvent,
  TestPrimaryToSecondaryTwoEvent,
  UnderXSeconds,
  UsingItem,
  UsingItemType,
  WithVehicle,
}
