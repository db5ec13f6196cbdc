/*
 * Holds five message records, each a fixed set of fields that packs into a binary layout and
 * unpacks from it, with equality by value on top. Pack writes the fields one after another with a
 * BinaryWriter, and Unpack reads them back with a BinaryReader in the same order. Unpack, Pack and
 * Size therefore have to change together whenever a field is added, removed or retyped. The full
 * constructor and Initialize set the fields through the properties, while the Stream and
 * BinaryReader constructors fill them straight from the bytes. Equals, == and != compare field
 * values, not references, and GetHashCode is kept consistent with that.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio {
  namespace DriveEngine {
    namespace ExternalInterface {
      
      /// <summary>
      /// A record of a one-byte player id, two floats and a flag, which always packs to exactly 10
      /// bytes.
      /// </summary>
      public class EnergyUpdated {
        
        /// <summary>
        /// Pack and Unpack read and write these backing fields directly, while the constructors and
        /// Initialize go through the properties.
        /// </summary>
        private byte _playerId;
        private float _energyPercent;
        private float _velocityRatePercentPerSecond;
        private bool _isReceivingDamage;
        
        public EnergyUpdated() {
          // Default constructor
          
        }
        
        /// <summary>
        /// The values are assigned through the property setters, so any check added to a setter
        /// also applies here; these setters store the values unchanged.
        /// </summary>
        public EnergyUpdated(byte playerId, float energyPercent, float velocityRatePercentPerSecond, bool isReceivingDamage) {
          
          this.playerId = playerId;
          this.energyPercent = energyPercent;
          this.velocityRatePercentPerSecond = velocityRatePercentPerSecond;
          this.isReceivingDamage = isReceivingDamage;
          
        }
        
        /// <summary>
        /// The stream must hold at least Size (10) more bytes from its current position, or the
        /// BinaryReader throws EndOfStreamException partway through.
        /// </summary>
        public EnergyUpdated(Stream stream) {
          Unpack(stream);
        }
        
        public EnergyUpdated(BinaryReader reader) {
          Unpack(reader);
        }
        public byte playerId { 
          get {
            return _playerId;
          }
          set {
            _playerId = value;
          }
        }
        
        public float energyPercent { 
          get {
            return _energyPercent;
          }
          set {
            _energyPercent = value;
          }
        }
        
        public float velocityRatePercentPerSecond { 
          get {
            return _velocityRatePercentPerSecond;
          }
          set {
            _velocityRatePercentPerSecond = value;
          }
        }
        
        public bool isReceivingDamage { 
          get {
            return _isReceivingDamage;
          }
          set {
            _isReceivingDamage = value;
          }
        }
        
        /// <summary>
        /// Makes the same assignments as the four-argument constructor, but on an existing
        /// instance, and returns that instance so that a reused object can be refilled and passed
        /// on in a single expression.
        /// </summary>
        public EnergyUpdated Initialize(byte playerId, float energyPercent, float velocityRatePercentPerSecond, bool isReceivingDamage) {
          
          this.playerId = playerId;
          
          this.energyPercent = energyPercent;
          
          this.velocityRatePercentPerSecond = velocityRatePercentPerSecond;
          
          this.isReceivingDamage = isReceivingDamage;
          
          return this;
        }
        
        /// <summary>
        /// Creates a new BinaryReader over the caller's stream on each call and never disposes it,
        /// so the stream is left open.
        /// </summary>
        public void Unpack(Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }
        
        /// <summary>
        /// Reads byte, float, float, bool in exactly the order Pack writes them, little-endian as
        /// BinaryReader defines; swapping any two reads would shift every later field.
        /// </summary>
        public void Unpack(BinaryReader reader) {
          _playerId = reader.ReadByte();
          
          _energyPercent = reader.ReadSingle();
          
          _velocityRatePercentPerSecond = reader.ReadSingle();
          
          _isReceivingDamage = reader.ReadBoolean();
          
        }
        
        /// <summary>
        /// Follows the same pattern as Unpack(Stream): a fresh BinaryWriter over the caller's
        /// stream, which is never disposed and so leaves the stream open.
        /// </summary>
        public void Pack(Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          writer.Write(_playerId);
          
          // The field is a float, so the written width is 4 bytes.
          writer.Write(_energyPercent);
          
          writer.Write(_velocityRatePercentPerSecond);
          
          // BinaryWriter writes a bool as a single byte, 1 for true and 0 for false, and
          // ReadBoolean reverses this.
          writer.Write(_isReceivingDamage);
          
        }
        
        /// <summary>
        /// Counts the bytes Pack writes: 1 (playerId) + 4 + 4 (the two floats) + 1 (the flag) = 10.
        /// It is a constant, so it has to be corrected by hand whenever a field changes.
        /// </summary>
        public int Size { 
          get {
            return 10;
          }
        }
        
        /// <summary>
        /// Compares two lists element by element with each item's Equals. The same reference or two
        /// nulls give true, exactly one null gives false, and a length mismatch gives false before
        /// any element is read. Example: {1,2} and {1,2} are equal, {1,2} and {1,2,3} are not.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          // taken from http://stackoverflow.com/questions/3804367/array-equals-methodt
          if (ReferenceEquals(a1, a2))
            return true;
          
          if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
            return false;
          
          if (a1.Count != a2.Count)
            return false;
          
          for (int i = 0; i < a1.Count; i++)
          {
              if (!a1[i].Equals(a2[i]))
                  return false;
          }
          return true;
        }
        
        /// <summary>
        /// The null checks use ReferenceEquals because writing a == null here would call this
        /// operator again and recurse. Two nulls are equal, and a null left operand against a
        /// non-null right one is unequal. Every other case goes to Equals, which returns false for
        /// a null right operand.
        /// </summary>
        public static bool operator ==(EnergyUpdated a, EnergyUpdated b) {
          // taken from http://stackoverflow.com/questions/638006/why-do-i-need-to-override-the-operator-to-compare-two-objects-for-equality-in-c
          
          if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(EnergyUpdated a, EnergyUpdated b) {
          return !(a == b);
        }
        
        /// <summary>
        /// The as cast yields null for an object of any other type, and Equals(EnergyUpdated)
        /// returns false for null, so an object of another type never compares equal.
        /// </summary>
        public override bool Equals(System.Object obj) {
          // taken from http://stackoverflow.com/questions/2838065/how-can-i-override-equals-on-an-object-containing-references-to-external-objects
          
          return Equals (obj as EnergyUpdated);
        }
        
        /// <summary>
        /// Compares the floats with float.Equals, which, unlike ==, treats two NaN values as equal.
        /// An instance holding NaN therefore still equals itself and can be found again in a hash
        /// set.
        /// </summary>
        public bool Equals(EnergyUpdated p) {
          // If parameter is null, return false.
          if (ReferenceEquals(p, null)) {
            return false;
          }
          
          // Return true if the fields match.
          return (_playerId.Equals(p._playerId)) &&   (_energyPercent.Equals(p._energyPercent)) &&   (_velocityRatePercentPerSecond.Equals(p._velocityRatePercentPerSecond)) &&   (_isReceivingDamage.Equals(p._isReceivingDamage));
        }
        
        /// <summary>
        /// Starts at 17 and, for each field in declaration order, multiplies by 23 and adds that
        /// field's hash. It covers the same fields as Equals, so equal objects get equal hashes.
        /// The int arithmetic wraps on overflow in C#'s default unchecked context.
        /// </summary>
        public override int GetHashCode() {
          // taken from http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
          
          int hash = 17;
        
          hash = hash * 23 + _playerId.GetHashCode();
        
          hash = hash * 23 + _energyPercent.GetHashCode();
        
          hash = hash * 23 + _velocityRatePercentPerSecond.GetHashCode();
        
          hash = hash * 23 + _isReceivingDamage.GetHashCode();
        
          return hash;
        }
      } // end class EnergyUpdated
      
      /// <summary>
      /// A record of two one-byte ids, a ushort and a float, which always packs to exactly 8 bytes.
      /// </summary>
      public class VehicleDisabled {
        
        private byte _playerId;
        private byte _opponentId;
        private ushort _itemId;
        private float _duration;
        
        public VehicleDisabled() {
          // Default constructor
          
        }
        
        /// <summary>
        /// Assigns through the setters, which store each value as given.
        /// </summary>
        public VehicleDisabled(byte playerId, byte opponentId, ushort itemId, float duration) {
          
          this.playerId = playerId;
          this.opponentId = opponentId;
          this.itemId = itemId;
          this.duration = duration;
          
        }
        
        /// <summary>
        /// The stream needs 8 more bytes. If it has fewer, the reader throws partway through, and
        /// the fields read before that point have already been overwritten.
        /// </summary>
        public VehicleDisabled(Stream stream) {
          Unpack(stream);
        }
        
        public VehicleDisabled(BinaryReader reader) {
          Unpack(reader);
        }
        public byte playerId { 
          get {
            return _playerId;
          }
          set {
            _playerId = value;
          }
        }
        
        public byte opponentId { 
          get {
            return _opponentId;
          }
          set {
            _opponentId = value;
          }
        }
        
        public ushort itemId { 
          get {
            return _itemId;
          }
          set {
            _itemId = value;
          }
        }
        
        public float duration { 
          get {
            return _duration;
          }
          set {
            _duration = value;
          }
        }
        
        public VehicleDisabled Initialize(byte playerId, byte opponentId, ushort itemId, float duration) {
          
          this.playerId = playerId;
          
          this.opponentId = opponentId;
          
          this.itemId = itemId;
          
          this.duration = duration;
          
          return this;
        }
        
        public void Unpack(Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }
        
        /// <summary>
        /// The order byte, byte, ushort, float matches Pack; the ushort takes two bytes, low byte
        /// first.
        /// </summary>
        public void Unpack(BinaryReader reader) {
          _playerId = reader.ReadByte();
          
          _opponentId = reader.ReadByte();
          
          _itemId = reader.ReadUInt16();
          
          _duration = reader.ReadSingle();
          
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          writer.Write(_playerId);
          
          writer.Write(_opponentId);
          
          writer.Write(_itemId);
          
          writer.Write(_duration);
          
        }
        
        /// <summary>
        /// 1 (playerId) + 1 (opponentId) + 2 (ushort) + 4 (float) = 8, a constant kept in step with
        /// Pack by hand.
        /// </summary>
        public int Size { 
          get {
            return 8;
          }
        }
        
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          // taken from http://stackoverflow.com/questions/3804367/array-equals-methodt
          if (ReferenceEquals(a1, a2))
            return true;
          
          if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
            return false;
          
          if (a1.Count != a2.Count)
            return false;
          
          for (int i = 0; i < a1.Count; i++)
          {
              if (!a1[i].Equals(a2[i]))
                  return false;
          }
          return true;
        }
        
        public static bool operator ==(VehicleDisabled a, VehicleDisabled b) {
          // taken from http://stackoverflow.com/questions/638006/why-do-i-need-to-override-the-operator-to-compare-two-objects-for-equality-in-c
          
          if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(VehicleDisabled a, VehicleDisabled b) {
          return !(a == b);
        }
        
        public override bool Equals(System.Object obj) {
          // taken from http://stackoverflow.com/questions/2838065/how-can-i-override-equals-on-an-object-containing-references-to-external-objects
          
          return Equals (obj as VehicleDisabled);
        }
        
        /// <summary>
        /// Compares all four fields. duration uses float.Equals, so 0.0 and -0.0 count as equal,
        /// and so do two NaN values.
        /// </summary>
        public bool Equals(VehicleDisabled p) {
          // If parameter is null, return false.
          if (ReferenceEquals(p, null)) {
            return false;
          }
          
          // Return true if the fields match.
          return (_playerId.Equals(p._playerId)) &&   (_opponentId.Equals(p._opponentId)) &&   (_itemId.Equals(p._itemId)) &&   (_duration.Equals(p._duration));
        }
        
        /// <summary>
        /// Example: with playerId 1, opponentId 2 and itemId 3, the hash runs 17*23+1 = 392, then
        /// 392*23+2 = 9018, then 9018*23+3 = 207417, then times 23 plus duration's hash.
        /// </summary>
        public override int GetHashCode() {
          // taken from http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
          
          int hash = 17;
        
          hash = hash * 23 + _playerId.GetHashCode();
        
          hash = hash * 23 + _opponentId.GetHashCode();
        
          hash = hash * 23 + _itemId.GetHashCode();
        
          hash = hash * 23 + _duration.GetHashCode();
        
          return hash;
        }
      } // end class VehicleDisabled
      
      /// <summary>
      /// A record of variable length: two ushort lists, each preceded in the bytes by a one-byte
      /// count, and three single-byte fields.
      /// </summary>
      public class ItemListUpdated {
        
        private byte _playerId;
        /// <summary>
        /// May be null; Pack writes a null list as count 0 with no elements, just as it writes an
        /// empty one.
        /// </summary>
        private ushort[] _weapons;
        private byte _weaponIndex;
        private ushort[] _support;
        private byte _supportIndex;
        
        public ItemListUpdated() {
          // Default constructor
          
        }
        
        /// <summary>
        /// Assigns through the setters, so a list longer than 255 makes this constructor throw
        /// ArgumentException.
        /// </summary>
        public ItemListUpdated(byte playerId, ushort[] weapons, byte weaponIndex, ushort[] support, byte supportIndex) {
          
          this.playerId = playerId;
          this.weapons = weapons;
          this.weaponIndex = weaponIndex;
          this.support = support;
          this.supportIndex = supportIndex;
          
        }
        
        public ItemListUpdated(Stream stream) {
          Unpack(stream);
        }
        
        public ItemListUpdated(BinaryReader reader) {
          Unpack(reader);
        }
        public byte playerId { 
          get {
            return _playerId;
          }
          set {
            _playerId = value;
          }
        }
        
        public ushort[] weapons { 
          get {
            return _weapons;
          }
          set {
            // The cap of 255 (Byte.MaxValue) matches the single count byte Pack writes. Without
            // it, a list of 256 items would be written with count (byte)256 = 0 but with all 256
            // values following, and Unpack would then misread everything after it.
            if (value != null && value.LongLength > Byte.MaxValue)
              throw new ArgumentException("weapons variable-length array is too long. Must be less than or equal to " + Byte.MaxValue + ".", "value");
            
            _weapons = value;
          }
        }
        
        public byte weaponIndex { 
          get {
            return _weaponIndex;
          }
          set {
            _weaponIndex = value;
          }
        }
        
        public ushort[] support { 
          get {
            return _support;
          }
          set {
            // The same 255 cap as for weapons, for the same reason: support also gets a single
            // count byte in Pack.
            if (value != null && value.LongLength > Byte.MaxValue)
              throw new ArgumentException("support variable-length array is too long. Must be less than or equal to " + Byte.MaxValue + ".", "value");
            
            _support = value;
          }
        }
        
        public byte supportIndex { 
          get {
            return _supportIndex;
          }
          set {
            _supportIndex = value;
          }
        }
        
        /// <summary>
        /// Because it assigns through the setters in order, a support list that is too long throws
        /// only after playerId, weapons and weaponIndex are already replaced, which leaves the
        /// instance partly updated.
        /// </summary>
        public ItemListUpdated Initialize(byte playerId, ushort[] weapons, byte weaponIndex, ushort[] support, byte supportIndex) {
          
          this.playerId = playerId;
          
          this.weapons = weapons;
          
          this.weaponIndex = weaponIndex;
          
          this.support = support;
          
          this.supportIndex = supportIndex;
          
          return this;
        }
        
        public void Unpack(Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }
        
        /// <summary>
        /// Reads playerId, the weapons count and that many ushorts, weaponIndex, the support count
        /// and that many ushorts, then supportIndex. The fields are set directly and skip the
        /// setters' length check, which a count of at most 255 can never exceed.
        /// </summary>
        public void Unpack(BinaryReader reader) {
          _playerId = reader.ReadByte();
          
      { // Variable-Length array for weapons
        // A count of 0 gives an empty array, never null, so a list that was packed from null comes
        // back as an empty array.
        int countWeapons = reader.ReadByte();
        _weapons = new ushort[countWeapons];
        for (int index=0; index < countWeapons; index++) {       _weapons[index] = reader.ReadUInt16();
          
              }
            }
          
          _weaponIndex = reader.ReadByte();
          
      { // Variable-Length array for support
        // The same count-then-elements read as for weapons; each element takes two bytes.
        int countSupport = reader.ReadByte();
        _support = new ushort[countSupport];
        for (int index=0; index < countSupport; index++) {       _support[index] = reader.ReadUInt16();
          
              }
            }
          
          _supportIndex = reader.ReadByte();
          
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          writer.Write(_playerId);
          
      // The byte cast depends on the setter's cap of 255. In the bytes, a null list and an empty
      // one look the same: count 0 and nothing after it.
      if (_weapons != null) { // Variable-Length array for weapons
        writer.Write((byte)_weapons.Length);
        for (int index=0; index < _weapons.Length; index++) {         writer.Write(_weapons[index]);
          
              }
            } else {
        writer.Write((byte)0);
      }
          
          writer.Write(_weaponIndex);
          
      // The same layout as for weapons: one count byte, then two bytes per element, or a lone 0
      // for null.
      if (_support != null) { // Variable-Length array for support
        writer.Write((byte)_support.Length);
        for (int index=0; index < _support.Length; index++) {         writer.Write(_support[index]);
          
              }
            } else {
        writer.Write((byte)0);
      }
          
          writer.Write(_supportIndex);
          
        }
        
        /// <summary>
        /// Computed at each call, unlike the fixed sizes of the other records: 3 single-byte
        /// fields, 2 count bytes and 2 bytes per element. Example: 3 weapons and 2 support items
        /// give 1+1+6+1+1+4+1 = 15, and two null lists give 5.
        /// </summary>
        public int Size { 
          get {
            int Size = 0;
            
          Size += 1;/* message.dataType: byte*/
          
          Size += 1;/* Array Length byte */
          if (weapons != null) {
            Size += (2 * weapons.Length);
          }
          
          Size += 1;/* message.dataType: byte*/
          
          Size += 1;/* Array Length byte */
          if (support != null) {
            Size += (2 * support.Length);
          }
          
          Size += 1;/* message.dataType: byte*/
          
            return Size;
          }
        }
        
        /// <summary>
        /// Equals uses this on the two lists. A null list and an empty array compare unequal,
        /// because only one of them is null.
        /// </summary>
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          // taken from http://stackoverflow.com/questions/3804367/array-equals-methodt
          if (ReferenceEquals(a1, a2))
            return true;
          
          if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
            return false;
          
          if (a1.Count != a2.Count)
            return false;
          
          for (int i = 0; i < a1.Count; i++)
          {
              if (!a1[i].Equals(a2[i]))
                  return false;
          }
          return true;
        }
        
        public static bool operator ==(ItemListUpdated a, ItemListUpdated b) {
          // taken from http://stackoverflow.com/questions/638006/why-do-i-need-to-override-the-operator-to-compare-two-objects-for-equality-in-c
          
          if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(ItemListUpdated a, ItemListUpdated b) {
          return !(a == b);
        }
        
        public override bool Equals(System.Object obj) {
          // taken from http://stackoverflow.com/questions/2838065/how-can-i-override-equals-on-an-object-containing-references-to-external-objects
          
          return Equals (obj as ItemListUpdated);
        }
        
        /// <summary>
        /// Compares the lists element by element through ArrayEquals, not by reference, so two
        /// instances built from separate arrays with the same contents are equal.
        /// </summary>
        public bool Equals(ItemListUpdated p) {
          // If parameter is null, return false.
          if (ReferenceEquals(p, null)) {
            return false;
          }
          
          // Return true if the fields match.
          return (_playerId.Equals(p._playerId)) &&   (ArrayEquals(_weapons, p._weapons)) &&   (_weaponIndex.Equals(p._weaponIndex)) &&   (ArrayEquals(_support, p._support)) &&   (_supportIndex.Equals(p._supportIndex));
        }
        
        /// <summary>
        /// Hashes only the three byte fields and leaves both lists out. This stays consistent with
        /// Equals, because equal instances share those bytes, but instances that differ only in
        /// their lists get the same hash. Example: playerId 1, weaponIndex 0 and supportIndex 2
        /// give 392, then 9016, then 207370.
        /// </summary>
        public override int GetHashCode() {
          // taken from http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
          
          int hash = 17;
        
          hash = hash * 23 + _playerId.GetHashCode();
        
          hash = hash * 23 + _weaponIndex.GetHashCode();
        
          hash = hash * 23 + _supportIndex.GetHashCode();
        
          return hash;
        }
      } // end class ItemListUpdated
      
      /// <summary>
      /// A record of two bytes, a ushort, an ItemActionState stored as one byte, and two floats,
      /// which always packs to exactly 13 bytes.
      /// </summary>
      public class ItemUpdated {
        
        private byte _playerId;
        private byte _bayType;
        private ushort _itemId;
        /// <summary>
        /// Goes into the bytes as a single byte; Pack and Unpack each cast it, and the two casts
        /// must stay matched.
        /// </summary>
        private ItemActionState _itemActionState;
        private float _cooldownVal;
        private float _cooldownRate;
        
        public ItemUpdated() {
          // Default constructor
          
        }
        
        public ItemUpdated(byte playerId, byte bayType, ushort itemId, ItemActionState itemActionState, float cooldownVal, float cooldownRate) {
          
          this.playerId = playerId;
          this.bayType = bayType;
          this.itemId = itemId;
          this.itemActionState = itemActionState;
          this.cooldownVal = cooldownVal;
          this.cooldownRate = cooldownRate;
          
        }
        
        public ItemUpdated(Stream stream) {
          Unpack(stream);
        }
        
        public ItemUpdated(BinaryReader reader) {
          Unpack(reader);
        }
        public byte playerId { 
          get {
            return _playerId;
          }
          set {
            _playerId = value;
          }
        }
        
        public byte bayType { 
          get {
            return _bayType;
          }
          set {
            _bayType = value;
          }
        }
        
        public ushort itemId { 
          get {
            return _itemId;
          }
          set {
            _itemId = value;
          }
        }
        
        public ItemActionState itemActionState { 
          get {
            return _itemActionState;
          }
          set {
            _itemActionState = value;
          }
        }
        
        public float cooldownVal { 
          get {
            return _cooldownVal;
          }
          set {
            _cooldownVal = value;
          }
        }
        
        public float cooldownRate { 
          get {
            return _cooldownRate;
          }
          set {
            _cooldownRate = value;
          }
        }
        
        public ItemUpdated Initialize(byte playerId, byte bayType, ushort itemId, ItemActionState itemActionState, float cooldownVal, float cooldownRate) {
          
          this.playerId = playerId;
          
          this.bayType = bayType;
          
          this.itemId = itemId;
          
          this.itemActionState = itemActionState;
          
          this.cooldownVal = cooldownVal;
          
          this.cooldownRate = cooldownRate;
          
          return this;
        }
        
        public void Unpack(Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }
        
        public void Unpack(BinaryReader reader) {
          _playerId = reader.ReadByte();
          
          _bayType = reader.ReadByte();
          
          _itemId = reader.ReadUInt16();
          
          // A C# cast from a byte to an enum does no validation, so any byte value, even one that
          // names no ItemActionState member, becomes the field's value.
          _itemActionState = (ItemActionState)reader.ReadByte();
            
          _cooldownVal = reader.ReadSingle();
          
          _cooldownRate = reader.ReadSingle();
          
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          writer.Write(_playerId);
          
          writer.Write(_bayType);
          
          writer.Write(_itemId);
          
          // Written as a single byte, which is the width Unpack reads back with ReadByte.
          writer.Write((byte)_itemActionState);
          
          writer.Write(_cooldownVal);
          
          writer.Write(_cooldownRate);
          
        }
        
        /// <summary>
        /// 1 (playerId) + 1 (bayType) + 2 (itemId) + 1 (state byte) + 4 + 4 (the two floats) = 13.
        /// </summary>
        public int Size { 
          get {
            return 13;
          }
        }
        
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          // taken from http://stackoverflow.com/questions/3804367/array-equals-methodt
          if (ReferenceEquals(a1, a2))
            return true;
          
          if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
            return false;
          
          if (a1.Count != a2.Count)
            return false;
          
          for (int i = 0; i < a1.Count; i++)
          {
              if (!a1[i].Equals(a2[i]))
                  return false;
          }
          return true;
        }
        
        public static bool operator ==(ItemUpdated a, ItemUpdated b) {
          // taken from http://stackoverflow.com/questions/638006/why-do-i-need-to-override-the-operator-to-compare-two-objects-for-equality-in-c
          
          if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(ItemUpdated a, ItemUpdated b) {
          return !(a == b);
        }
        
        public override bool Equals(System.Object obj) {
          // taken from http://stackoverflow.com/questions/2838065/how-can-i-override-equals-on-an-object-containing-references-to-external-objects
          
          return Equals (obj as ItemUpdated);
        }
        
        /// <summary>
        /// Compares all six fields; the two floats use float.Equals, under which two NaN values
        /// count as equal.
        /// </summary>
        public bool Equals(ItemUpdated p) {
          // If parameter is null, return false.
          if (ReferenceEquals(p, null)) {
            return false;
          }
          
          // Return true if the fields match.
          return (_playerId.Equals(p._playerId)) &&   (_bayType.Equals(p._bayType)) &&   (_itemId.Equals(p._itemId)) &&   (_itemActionState.Equals(p._itemActionState)) &&   (_cooldownVal.Equals(p._cooldownVal)) &&   (_cooldownRate.Equals(p._cooldownRate));
        }
        
        /// <summary>
        /// Uses the same 17-and-23 scheme over all six fields, with the enum hashed through its own
        /// GetHashCode.
        /// </summary>
        public override int GetHashCode() {
          // taken from http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
          
          int hash = 17;
        
          hash = hash * 23 + _playerId.GetHashCode();
        
          hash = hash * 23 + _bayType.GetHashCode();
        
          hash = hash * 23 + _itemId.GetHashCode();
        
          hash = hash * 23 + _itemActionState.GetHashCode();
        
          hash = hash * 23 + _cooldownVal.GetHashCode();
        
          hash = hash * 23 + _cooldownRate.GetHashCode();
        
          return hash;
        }
      } // end class ItemUpdated
      
      /// <summary>
      /// A record of two bytes and a ushort, which packs to exactly 4 bytes.
      /// </summary>
      public class SwitchItemBay {
        
        private byte _playerId;
        private byte _bayType;
        private ushort _itemIndex;
        
        public SwitchItemBay() {
          // Default constructor
          
        }
        
        public SwitchItemBay(byte playerId, byte bayType, ushort itemIndex) {
          
          this.playerId = playerId;
          this.bayType = bayType;
          this.itemIndex = itemIndex;
          
        }
        
        public SwitchItemBay(Stream stream) {
          Unpack(stream);
        }
        
        public SwitchItemBay(BinaryReader reader) {
          Unpack(reader);
        }
        public byte playerId { 
          get {
            return _playerId;
          }
          set {
            _playerId = value;
          }
        }
        
        public byte bayType { 
          get {
            return _bayType;
          }
          set {
            _bayType = value;
          }
        }
        
        /// <summary>
        /// A ushort, so it takes two bytes in the packed record.
        /// </summary>
        public ushort itemIndex { 
          get {
            return _itemIndex;
          }
          set {
            _itemIndex = value;
          }
        }
        
        public SwitchItemBay Initialize(byte playerId, byte bayType, ushort itemIndex) {
          
          this.playerId = playerId;
          
          this.bayType = bayType;
          
          this.itemIndex = itemIndex;
          
          return this;
        }
        
        public void Unpack(Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }
        
        /// <summary>
        /// Reads byte, byte, ushort in the order Pack writes them; the stream needs 4 more bytes.
        /// </summary>
        public void Unpack(BinaryReader reader) {
          _playerId = reader.ReadByte();
          
          _bayType = reader.ReadByte();
          
          _itemIndex = reader.ReadUInt16();
          
        }
        
        public void Pack(Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }
        
        public void Pack(BinaryWriter writer) {
          writer.Write(_playerId);
          
          writer.Write(_bayType);
          
          writer.Write(_itemIndex);
          
        }
        
        /// <summary>
        /// 1 (playerId) + 1 (bayType) + 2 (itemIndex) = 4.
        /// </summary>
        public int Size { 
          get {
            return 4;
          }
        }
        
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
          // taken from http://stackoverflow.com/questions/3804367/array-equals-methodt
          if (ReferenceEquals(a1, a2))
            return true;
          
          if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
            return false;
          
          if (a1.Count != a2.Count)
            return false;
          
          for (int i = 0; i < a1.Count; i++)
          {
              if (!a1[i].Equals(a2[i]))
                  return false;
          }
          return true;
        }
        
        public static bool operator ==(SwitchItemBay a, SwitchItemBay b) {
          // taken from http://stackoverflow.com/questions/638006/why-do-i-need-to-override-the-operator-to-compare-two-objects-for-equality-in-c
          
          if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
          }
          return a.Equals(b);
        }
        
        public static bool operator !=(SwitchItemBay a, SwitchItemBay b) {
          return !(a == b);
        }
        
        public override bool Equals(System.Object obj) {
          // taken from http://stackoverflow.com/questions/2838065/how-can-i-override-equals-on-an-object-containing-references-to-external-objects
          
          return Equals (obj as SwitchItemBay);
        }
        
        public bool Equals(SwitchItemBay p) {
          // If parameter is null, return false.
          if (ReferenceEquals(p, null)) {
            return false;
          }
          
          // Return true if the fields match.
          return (_playerId.Equals(p._playerId)) &&   (_bayType.Equals(p._bayType)) &&   (_itemIndex.Equals(p._itemIndex));
        }
        
        /// <summary>
        /// Example: with playerId 1, bayType 2 and itemIndex 3, the hash goes 17*23+1 = 392, then
        /// 392*23+2 = 9018, then 9018*23+3 = 207417.
        /// </summary>
        public override int GetHashCode() {
          // taken from http://stackoverflow.com/questions/263400/what-is-the-best-algorithm-for-an-overridden-system-object-gethashcode
          
          int hash = 17;
        
          hash = hash * 23 + _playerId.GetHashCode();
        
          hash = hash * 23 + _bayType.GetHashCode();
        
          hash = hash * 23 + _itemIndex.GetHashCode();
        
          return hash;
        }
      } // end class SwitchItemBay
    }
    
  } // namespace DriveEngine
} // namespace Cyvavio
