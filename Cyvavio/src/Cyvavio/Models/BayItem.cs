/*
 * Combines an item's per-vehicle state, held in a replaceable Descriptor, with the GameItem looked
 * up by id once in the constructor. Name, images, description, trait and price come from that
 * GameItem. Equip, ownership, bay and slot come from the current descriptor.
 */
using System;
using Cyvavio;
using Cyvavio.Bridge;

namespace Cyvavio.Models {
  public class BayItem {
    public class Descriptor {
      public byte               GameItemId;
      public ItemEquipState     EquipState;
      public ItemOwnershipState OwnershipState;
      public byte               EquippedBayId;
      public int                Slot;
    }

    public ItemBay Bay;

    public BayItem(BayItem.Descriptor descriptor) {
      _ItemDescriptor = descriptor;
      _GameItem       = GameItem.GetItem( _ItemDescriptor.GameItemId );
    }
    private readonly GameItem       _GameItem;
    private          Descriptor     _ItemDescriptor;

    public byte Id {
      get { return _ItemDescriptor.GameItemId; }
    }

    public string Name {
      get { return _GameItem.ItemName; }
    }

    /// <summary>
    /// Returns the same text as Name, and LocalizedDescription likewise mirrors Description.
    /// </summary>
    public string LocalizedName {
      get { return _GameItem.ItemName; }
    }

    public string IconImage {
      get { return _GameItem.IconName; }
    }

    public string DetailImage {
      get { return _GameItem.ImageName; }
    }

    public string Description {
      get { return _GameItem.ItemDescription; }
    }

    public string LocalizedDescription {
      get { return _GameItem.ItemDescription; }
    }

    public string Type {
      get { return _GameItem.Trait; }
    }

    public uint Price {
      get { return _GameItem.Price; }
    }

    public ItemEquipState EquipState {
      get { return _ItemDescriptor.EquipState; }
    }

    public ItemOwnershipState OwnershipState {
      get { return _ItemDescriptor.OwnershipState; }
    }

    /// <summary>
    /// Casts the raw byte, so 1 reads as Attack, 2 as Support and 0 as Undefined.
    /// </summary>
    public ItemBay.SymbolicType EquippedBayId {
      get { return (ItemBay.SymbolicType)_ItemDescriptor.EquippedBayId; }
    }

    public int Slot {
      get { return _ItemDescriptor.Slot; }
    }

    /// <summary>
    /// Only the descriptor is replaced and _GameItem is kept, so a descriptor with another
    /// GameItemId changes Id but not Name, Price or images.
    /// </summary>
    public void Update ( Descriptor descriptor )
    {
      _ItemDescriptor = descriptor;
    }

    public override string ToString() {
      return string.Format("<ITEM: {0} | {1} | {2} | {3}>", Name, Bay.Type, EquipState, OwnershipState);
    }
  }
}
