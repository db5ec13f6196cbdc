/// <summary>
/// The item bays of a vehicle, as GameItem.BayType numbers them: 1 is the top bay, the weapon bay
/// (GameItem shows 1 as "weapon", the gamepad's top bay fires the attack); 2 is the bottom bay of
/// special items. Each bay holds one item before upgrades (ProfileEquippedAddons.GetItemBayCapacity).
/// </summary>
public enum BayType : uint
{
  TopBay = 1,
  BottomBay = 2,
  Weapon = TopBay,
}
