// The features a VisitFeature directed task sends the player to; the task's primaryData holds one
// of them (DirectedTaskController picks the task icon by it). No file of the project holds it;
// written from its caller, with the members it names. The wire values come from the engine's
// data, which is not here, so they are numbered in order.
public enum DirectedTaskVisitFeatures : byte
{
  CoinShop,
  CommanderDetails,
  Guide,
  Store,
}
