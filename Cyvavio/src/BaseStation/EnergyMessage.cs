using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace BaseStation
{
    /// <summary>
    /// Rank/Team or Dmg/Efficiency current values
    /// </summary>
    public class EnergyMessage
    {
        /// <summary>
        /// Field order here is also the wire order: three Singles followed by two Booleans, 14
        /// bytes in all.
        /// </summary>
        private Single _currentValuePct;
        private Single _changeRatePctPerS;
        private Single _nextUpdateInS;
        private Boolean _isReceivingDamage;
        private Boolean _isInGracePeriod;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnergyMessage"/>.
        /// </summary>
        public EnergyMessage() {}

        /// <summary>
        /// Initialize a EnergyMessage with user-supplied initial values
        /// </summary>
        /// <param name="currentValuePct">Current value as percentage of capacity [0,1]</param>
        /// <param name="changeRatePctPerS">Current change rate as some value of full capacity per sec [-1,1] describing +rate of recharge -rate of damage</param>
        /// <param name="nextUpdateInS">Time till the next update about these values in seconds</param>
        /// <param name="isReceivingDamage">Is the vehicle currently receiving damage to the system?</param>
        /// <param name="isInGracePeriod">Is the vehicle currently waiting for the grace period to expire before recharge?</param>
        public EnergyMessage(Single currentValuePct, Single changeRatePctPerS, Single nextUpdateInS, Boolean isReceivingDamage, Boolean isInGracePeriod)
        {
            // Ranges such as [0,1] and [-1,1] are stated in the docs only; neither the setters nor
            // Unpack enforce them.
            this.currentValuePct = currentValuePct;
            this.changeRatePctPerS = changeRatePctPerS;
            this.nextUpdateInS = nextUpdateInS;
            this.isReceivingDamage = isReceivingDamage;
            this.isInGracePeriod = isInGracePeriod;
        }

        /// <summary>
        /// Initialize a EnergyMessage from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public EnergyMessage(Stream stream)
        {
            // Consumes exactly 14 bytes from the stream, or throws EndOfStreamException when fewer
            // remain.
            Unpack(stream);
        }

        /// <summary>
        /// Initialize a EnergyMessage from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public EnergyMessage(BinaryReader reader)
        {
            // Lets this message be read from a shared reader in the middle of a larger packed
            // blob.
            Unpack(reader);
        }

        /// <summary>
        /// Current value as percentage of capacity [0,1]
        /// </summary>
        public Single currentValuePct {
            get {return _currentValuePct;}
            set {_currentValuePct = value;}
        }

        /// <summary>
        /// Current change rate as some value of full capacity per sec [-1,1] describing +rate of recharge -rate of damage
        /// </summary>
        public Single changeRatePctPerS {
            get {return _changeRatePctPerS;}
            set {_changeRatePctPerS = value;}
        }

        /// <summary>
        /// Time till the next update about these values in seconds
        /// </summary>
        public Single nextUpdateInS {
            get {return _nextUpdateInS;}
            set {_nextUpdateInS = value;}
        }

        /// <summary>
        /// Is the vehicle currently receiving damage to the system?
        /// </summary>
        public Boolean isReceivingDamage {
            get {return _isReceivingDamage;}
            set {_isReceivingDamage = value;}
        }

        /// <summary>
        /// Is the vehicle currently waiting for the grace period to expire before recharge?
        /// </summary>
        public Boolean isInGracePeriod {
            get {return _isInGracePeriod;}
            set {_isInGracePeriod = value;}
        }

        /// <summary>
        /// Set initial values on an initialized EnergyMessage
        /// </summary>
        /// <param name="currentValuePct">Current value as percentage of capacity [0,1]</param>
        /// <param name="changeRatePctPerS">Current change rate as some value of full capacity per sec [-1,1] describing +rate of recharge -rate of damage</param>
        /// <param name="nextUpdateInS">Time till the next update about these values in seconds</param>
        /// <param name="isReceivingDamage">Is the vehicle currently receiving damage to the system?</param>
        /// <param name="isInGracePeriod">Is the vehicle currently waiting for the grace period to expire before recharge?</param>
        public EnergyMessage Initialize(Single currentValuePct, Single changeRatePctPerS, Single nextUpdateInS, Boolean isReceivingDamage, Boolean isInGracePeriod)
        {
            // Overwrites all five values at once and returns this, so a reused instance keeps no
            // stale state.
            this.currentValuePct = currentValuePct;
            this.changeRatePctPerS = changeRatePctPerS;
            this.nextUpdateInS = nextUpdateInS;
            this.isReceivingDamage = isReceivingDamage;
            this.isInGracePeriod = isInGracePeriod;
            return this;
        }

        /// <summary>
        /// Deserialize data from the supplied stream
        /// </summary>
        /// <param name="stream">The stream from which to deserialize the packed data</param>
        public void Unpack(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        /// <summary>
        /// Deserialize data from the supplied BinaryReader
        /// </summary>
        /// <param name="reader">The BinaryReader to use in deserializing the packed data</param>
        public void Unpack(BinaryReader reader)
        {
            // Fields are assigned as they are read, so a stream that ends partway leaves the
            // earlier fields updated and the later ones unchanged. BinaryReader reads each Single
            // as 4 little-endian bytes.
            _currentValuePct = reader.ReadSingle();
            _changeRatePctPerS = reader.ReadSingle();
            _nextUpdateInS = reader.ReadSingle();
            // Any non-zero byte reads as true.
            _isReceivingDamage = reader.ReadBoolean();
            _isInGracePeriod = reader.ReadBoolean();
        }

        /// <summary>
        /// Serializes this instance as bytes to the supplied stream
        /// </summary>
        /// <param name="stream">The stream to which to pack bytes representing this instance</param>
        public void Pack(Stream stream)
        {
            // The writer is not disposed, so the caller's stream stays open.
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        /// <summary>
        /// Serializes this instance as bytes using the supplied BinaryWriter. The caller
        /// may use the BinaryWriter to pack multiple protocol messages together into one
        /// message blob.
        /// </summary>
        /// <param name="writer">The BinaryWriter to use in serializing this message</param>
        public void Pack(BinaryWriter writer)
        {
            // Writes in the same order Unpack reads; swapping any two lines silently swaps values
            // on the other side, since nothing on the wire labels the fields.
            writer.Write(_currentValuePct);
            writer.Write(_changeRatePctPerS);
            writer.Write(_nextUpdateInS);
            // Each Boolean is written as a single byte, 1 for true and 0 for false.
            writer.Write(_isReceivingDamage);
            writer.Write(_isInGracePeriod);
        }

        /// <summary>
        /// The number of bytes this serialized message consumes when packed
        /// </summary>
        public int Size {
            get {
                int size = 0;
                // Example: 4 + 4 + 4 + 1 + 1 = 14 bytes, always, whatever the values.
                size += sizeof(Single); // _currentValuePct
                size += sizeof(Single); // _changeRatePctPerS
                size += sizeof(Single); // _nextUpdateInS
                size += sizeof(Boolean); // _isReceivingDamage
                size += sizeof(Boolean); // _isInGracePeriod
                return size;
            }
        }

        /// <summary>
        /// Good ol' simple equality method
        /// </summary>
        /// <param name="a1">First array operand</param>
        /// <param name="a2">Second array operand</param>
        /// <returns>True if the elements of a1 are all equal to those of a2</returns>
        public static Boolean ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Same reference, or both null, counts as equal.
            if (ReferenceEquals(a1, a2))
                return true;

            // Exactly one null list is unequal, so a null list never equals an empty one.
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
                return false;

            if (a1.Count != a2.Count)
                return false;

            for (int i = 0; i < a1.Count; ++i)
            {
                // Calls Equals on the element from a1, so a null element in a1 throws.
                if (!a1[i].Equals(a2[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Good ol' simple equality operator
        /// </summary>
        /// <param name="a">First operand</param>
        /// <param name="b">Second operand</param>
        /// <returns>True if the two instances contain the same values</returns>
        public static Boolean operator == (EnergyMessage a, EnergyMessage b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);

            // The null-left case is handled above; a null b makes Equals return false.
            return a.Equals(b);
        }

        /// <summary>
        /// Good ol' simple inequality operator
        /// </summary>
        /// <param name="a">First operand</param>
        /// <param name="b">Second operand</param>
        /// <returns>True if the two instances do not contain the same values</returns>
        public static Boolean operator != (EnergyMessage a, EnergyMessage b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="obj">The object against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public override bool Equals(System.Object obj)
        {
            // A non-EnergyMessage obj casts to null and compares unequal.
            return Equals(obj as EnergyMessage);
        }

        /// <summary>
        /// Determines equality of this instance with another
        /// </summary>
        /// <param name="p">The EnergyMessage against which to compare</param>
        /// <returns>True if the two instances contain the same values</returns>
        public bool Equals(EnergyMessage p)
        {
            // If parameter is null, return false.
            if (ReferenceEquals(p, null))
                return false;

            // Return true if the fields match:
            return _currentValuePct.Equals(p._currentValuePct) && _changeRatePctPerS.Equals(p._changeRatePctPerS) && _nextUpdateInS.Equals(p._nextUpdateInS) && _isReceivingDamage.Equals(p._isReceivingDamage) && _isInGracePeriod.Equals(p._isInGracePeriod);
        }

        /// <summary>
        /// Generate a hashcode for this instance
        /// </summary>
        /// <returns>A hashcode representative of the instance</returns>
        public override int GetHashCode()
        {
            // Single.Equals treats NaN as equal to NaN, unlike ==, and the hash follows Equals, so
            // two messages holding NaN still compare and hash alike.
            int hash = 17;
            hash = hash * 23 + _currentValuePct.GetHashCode();
            hash = hash * 23 + _changeRatePctPerS.GetHashCode();
            hash = hash * 23 + _nextUpdateInS.GetHashCode();
            hash = hash * 23 + _isReceivingDamage.GetHashCode();
            hash = hash * 23 + _isInGracePeriod.GetHashCode();
            return hash;
        }
    }
}
