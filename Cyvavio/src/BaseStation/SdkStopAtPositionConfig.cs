/*
 * Serializes and compares a stop-at-position configuration: a controlled-vehicles value followed
 * by three 32-bit integers, a 32-bit float and a bool. Pack writes the controlled vehicles through
 * their own Pack and then the scalars, and Unpack reads them back in that order, so the two must
 * change together. Size adds the controlled vehicles' size to 17 fixed bytes, and equality and
 * hashing use all six fields. SdkScriptConfig stores this type as the payload under its
 * stopAtPosition tag.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BaseStation
{
    // Class SdkStopAtPositionConfig
    public class SdkStopAtPositionConfig
    {
        /// <summary>
        /// A fresh controlled-vehicles value is created so that Pack, Size, Equals and GetHashCode
        /// on a default instance never reach a null; the scalars default to 0, 0.0 and false.
        /// </summary>
        public SdkStopAtPositionConfig() { controlledVehicles = new SdkControlledVehicles(); }

        /// <summary>
        /// Controlled vehicles are assigned through the setter, so a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public SdkStopAtPositionConfig(SdkControlledVehicles controlledVehicles, int targetLane, int endRoadPieceIndex, int endSectionIndex, float distAlongLane_m, bool avoidRepeatLap)
        {
            this.controlledVehicles = controlledVehicles;
            this.targetLane = targetLane;
            this.endRoadPieceIndex = endRoadPieceIndex;
            this.endSectionIndex = endSectionIndex;
            this.distAlongLane_m = distAlongLane_m;
            this.avoidRepeatLap = avoidRepeatLap;
        }

        public SdkStopAtPositionConfig(Stream stream) { Unpack(stream); }

        public SdkStopAtPositionConfig(BinaryReader reader) { Unpack(reader); }

        /// <summary>
        /// Null is rejected because Pack, Size, Equals and GetHashCode call into this value without
        /// a check.
        /// </summary>
        public SdkControlledVehicles controlledVehicles
        {
            get { return _controlledVehicles; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("controlledVehicles cannot be null.", "value");
                }
                _controlledVehicles = value;
            }
        }
        private SdkControlledVehicles _controlledVehicles;

        public int targetLane
        {
            get { return _targetLane; }
            set { _targetLane = value; }
        }
        private int _targetLane;

        public int endRoadPieceIndex
        {
            get { return _endRoadPieceIndex; }
            set { _endRoadPieceIndex = value; }
        }
        private int _endRoadPieceIndex;

        public int endSectionIndex
        {
            get { return _endSectionIndex; }
            set { _endSectionIndex = value; }
        }
        private int _endSectionIndex;

        public float distAlongLane_m
        {
            get { return _distAlongLane_m; }
            set { _distAlongLane_m = value; }
        }
        private float _distAlongLane_m;

        public bool avoidRepeatLap
        {
            get { return _avoidRepeatLap; }
            set { _avoidRepeatLap = value; }
        }
        private bool _avoidRepeatLap;

        /// <summary>
        /// Makes the same assignments as the full constructor and returns this, so an existing
        /// instance can be refilled and chained.
        /// </summary>
        public SdkStopAtPositionConfig Initialize(SdkControlledVehicles controlledVehicles, int targetLane, int endRoadPieceIndex, int endSectionIndex, float distAlongLane_m, bool avoidRepeatLap)
        {
            this.controlledVehicles = controlledVehicles;
            this.targetLane = targetLane;
            this.endRoadPieceIndex = endRoadPieceIndex;
            this.endSectionIndex = endSectionIndex;
            this.distAlongLane_m = distAlongLane_m;
            this.avoidRepeatLap = avoidRepeatLap;
            return this;
        }

        // Unpack a message from a stream.
        public void Unpack(Stream stream)
        {
            // The reader is not disposed, so the caller's stream stays open.
            BinaryReader reader = new BinaryReader(stream);
            Unpack(reader);
        }

        // Unpack a message from a binary reader.
        public void Unpack(BinaryReader reader)
        {
            // The controlled vehicles come first and consume their own bytes; the fixed fields
            // follow in the order Pack writes them.
            _controlledVehicles = new SdkControlledVehicles(reader);
            _targetLane = reader.ReadInt32();
            _endRoadPieceIndex = reader.ReadInt32();
            _endSectionIndex = reader.ReadInt32();
            // BinaryReader reads the float as 4 little-endian IEEE 754 bytes.
            _distAlongLane_m = reader.ReadSingle();
            _avoidRepeatLap = reader.ReadBoolean();
        }

        // Pack a message to a stream.
        public void Pack(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            Pack(writer);
        }

        // Pack a message to a binary writer.
        public void Pack(BinaryWriter writer)
        {
            // Must write in the order Unpack reads: controlled vehicles, then the three integers,
            // the float and the bool.
            _controlledVehicles.Pack(writer);
            writer.Write(_targetLane);
            writer.Write(_endRoadPieceIndex);
            writer.Write(_endSectionIndex);
            writer.Write(_distAlongLane_m);
            writer.Write(_avoidRepeatLap);
        }

        public int Size
        {
            get {
                int size = 0;
                // Example: controlled vehicles of c bytes give c + 4 + 4 + 4 + 4 + 1 = c + 17
                // bytes.
                size += controlledVehicles.Size;
                size += 4;
                size += 4;
                size += 4;
                size += 4;
                size += 1;
                return size;
            }
        }

        // Many messages contain arrays. Compare two arrays for equality.
        public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2)
        {
            // Equal for one shared reference or two nulls; unequal if only one is null or the
            // counts differ; otherwise all element pairs must pass Equals.
            if (object.ReferenceEquals(a1, a2))
            {
                return true;
            }
            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
            {
                return false;
            }
            if (a1.Count != a2.Count)
            {
                return false;
            }
            for (int n = 0; n < a1.Count; n++)
            {
                if (!a1[n].Equals(a2[n]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// With a non-null left operand, Equals decides and returns false for a null right operand.
        /// </summary>
        public static bool operator ==(SdkStopAtPositionConfig a, SdkStopAtPositionConfig b)
        {
            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(a, null))
            {
                return object.ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(SdkStopAtPositionConfig a, SdkStopAtPositionConfig b) { return !(a == b); }

        public override bool Equals(object obj) { return Equals(obj as SdkStopAtPositionConfig); }

        public bool Equals(SdkStopAtPositionConfig p)
        {
            // If parameter is null, return false.
            if (object.ReferenceEquals(p, null))
            {
                return false;
            }
            // float.Equals treats NaN as equal to NaN, so two configurations that both hold a NaN
            // distance still compare equal when the other fields match.
            return _controlledVehicles.Equals(p._controlledVehicles) && _targetLane.Equals(p._targetLane) && _endRoadPieceIndex.Equals(p._endRoadPieceIndex) && _endSectionIndex.Equals(p._endSectionIndex) && _distAlongLane_m.Equals(p._distAlongLane_m) && _avoidRepeatLap.Equals(p._avoidRepeatLap);
        }

        public override int GetHashCode()
        {
            // Each field is folded in as n = n * 23 + hash, so order matters: swapping
            // endRoadPieceIndex and endSectionIndex values 1 and 2 changes the result. The
            // arithmetic wraps in the default unchecked context.
            int n = 17;
            n = n * 23 + _controlledVehicles.GetHashCode();
            n = n * 23 + _targetLane.GetHashCode();
            n = n * 23 + _endRoadPieceIndex.GetHashCode();
            n = n * 23 + _endSectionIndex.GetHashCode();
            n = n * 23 + _distAlongLane_m.GetHashCode();
            n = n * 23 + _avoidRepeatLap.GetHashCode();
            return n;
        }
    }
}
