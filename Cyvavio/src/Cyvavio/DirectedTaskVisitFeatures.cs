// The features a VisitFeature directed task sends the player to; the task's primaryData holds one
// of them (DirectedTaskController picks the task icon by it). The engine's data defines their wire
// values; here they are numbered in order.
public enum DirectedTaskVisitFeatures : byte
{
  CoinShop,
  CommanderDetails,
  Guide,
  Store,
}
