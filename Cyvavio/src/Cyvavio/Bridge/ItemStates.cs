// How a bay item stands for a vehicle, as the engine's item bay descriptors give it (Models/BayItem.cs,
// Models/ItemBay.cs).
namespace Cyvavio.Bridge
{
  public enum ItemEquipState : byte
  {
    IES_UNEQUIPPED = 0,
    IES_EQUIPPED,
  }

  public enum ItemOwnershipState : byte
  {
    IOS_NOT_OWNED = 0,
    IOS_PURCHASED,
  }
}
