/*
 * Models a vehicle's item bay, with its name and capacity fetched from native code through
 * MetaGameServices. These are cached in a static two-level dictionary keyed by vehicle type id,
 * then bay id. Every constructor call goes through that cache, so native code is asked once per
 * pair and later bays share the same Descriptor object.
 */
using System;
using System.Collections.Generic;
using Cyvavio;
using Cyvavio.Bridge;
using Cyvavio.Core.Utilities;

namespace Cyvavio.Models {

  public class ItemBay {

    public enum SymbolicType : int {
      Undefined = 0,
      Attack    = 1,
      Support   = 2
    }

    public class Descriptor {
      public byte   ItemBayId;
      public byte   VehicleTypeId;
      public string Name;
      public int    Capacity;
    }

    private static Dictionary<byte, Dictionary<byte, Descriptor>> _Descriptors = new Dictionary<byte, Dictionary<byte, Descriptor>>();

    public Vehicle Vehicle;

    private readonly Descriptor _Descriptor;

    public ItemBay(byte vehicleModelId, byte itemBayId) {
      _Descriptor = FetchDescriptor( vehicleModelId, itemBayId );

      Items = new List<BayItem>();
    }

    /// <summary>
    /// Builds a bay for vehicle model 6 with a bay id equal to the type's value and a single
    /// equipped, purchased item 11. ActiveCount takes numberOfItems even though only one item is
    /// added.
    /// </summary>
    public static ItemBay FakeItemBay(SymbolicType type, int numberOfItems)
    {
      var itemBay = new ItemBay(6, (byte)type);

      itemBay.ActiveCount = numberOfItems;
      // Uses unsigned arithmetic: capacity 4 gives 3 slots, while capacity 0 wraps to
      // uint.MaxValue in an unchecked context.
      itemBay.SlotCount   = (uint) itemBay.Capacity - 1;

      var descriptor = new BayItem.Descriptor();
      descriptor.GameItemId    = 11;
      descriptor.EquipState    = ItemEquipState.IES_EQUIPPED;
      descriptor.OwnershipState = ItemOwnershipState.IOS_PURCHASED;

      itemBay.Items = new List<BayItem> { new BayItem( descriptor ) };
      return itemBay;
    }

    /// <summary>
    /// A descriptor is cached whether or not the native call succeeds, so a failed lookup leaves
    /// Name null for that pair and is never retried.
    /// </summary>
    public static Descriptor FetchDescriptor(byte vehicleTypeId, byte itemBayId) {
      Dictionary<byte, Descriptor> typeDescriptors = null;
      if (!_Descriptors.TryGetValue(vehicleTypeId, out typeDescriptors)) {
        typeDescriptors = new Dictionary<byte, Descriptor>();
        _Descriptors[vehicleTypeId] = typeDescriptors;
      }

      Descriptor bayDescriptor = null;
      if (!typeDescriptors.TryGetValue(itemBayId, out bayDescriptor)) {
        bayDescriptor = new Descriptor() {
          VehicleTypeId = vehicleTypeId,
          ItemBayId     = itemBayId
        };
        MetaGameServices.GetVehicleItemBayDescriptor(vehicleTypeId, itemBayId, out bayDescriptor.Name, out bayDescriptor.Capacity);
        typeDescriptors[itemBayId] = bayDescriptor;
      }

      return bayDescriptor;
    }

    /// <summary>
    /// Reinterprets the bay id, so only ids 1 and 2 map to named types; LocalizedName is null for
    /// all others.
    /// </summary>
    public SymbolicType Type {
      get { return (SymbolicType)_Descriptor.ItemBayId; }
    }

    public byte Id {
      get { return _Descriptor.ItemBayId; }
    }

    public string Name {
      get { return _Descriptor.Name; }
    }

    public string LocalizedName {
      get {
        if (Type == SymbolicType.Attack) {
          return Localization.Get("armory.itemBay.weapon");
        } else if (Type == SymbolicType.Support) {
          return Localization.Get("armory.itemBay.support");
        }
        return null;
      }
    }

    public int Capacity {
      get { return _Descriptor.Capacity; }
    }

    public int ActiveCount { get; set; }

    public uint SlotCount { get; set; }

    public List<BayItem> Items { get; private set; }
  }

}
