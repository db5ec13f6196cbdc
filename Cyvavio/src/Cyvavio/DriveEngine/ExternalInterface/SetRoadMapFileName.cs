/*
 * Carries a road map file name as a length-prefixed UTF-8 string: one byte giving the encoded
 * length, then that many bytes. The filename setter rejects names whose UTF-8 form exceeds 255
 * bytes so the length fits the prefix. Size computes the same byte count Pack writes. Equality
 * compares the strings ordinally, and every instance hashes to the same constant.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyvavio.DriveEngine.ExternalInterface {
	
	public class SetRoadMapFileName {
		private string _filename;
		
		public SetRoadMapFileName() {
		}
		
		public SetRoadMapFileName(string filename) {
			this.filename = filename;
		}
		
		public SetRoadMapFileName(Stream stream) {
			Unpack(stream);
		}
		
		public SetRoadMapFileName(BinaryReader reader) {
			Unpack(reader);
		}
		
		public string filename {
			get { return _filename; }
			set {
				// The limit counts encoded bytes, not characters, so a name with many accented
				// letters can exceed it with fewer than 255 characters.
				if (!String.IsNullOrEmpty(value) && Encoding.UTF8.GetByteCount(value) > 255) {
					throw new ArgumentException("filename string is too long. Must decode to less than or equal to 255 bytes.", "value");
				}
				_filename = value;
			}
		}
		
		public SetRoadMapFileName Initialize(string filename) {
			this.filename = filename;
			return this;
		}
		
		public void Unpack(Stream stream) {
			BinaryReader reader = new BinaryReader(stream);
			Unpack(reader);
		}
		
		public void Unpack(BinaryReader reader) {
			// The decoded text is stored straight into the field, bypassing the setter; ReadBytes
			// returns fewer bytes if the stream ends early.
			int length_filename = reader.ReadByte();
			byte[] utf8_filename = reader.ReadBytes(length_filename);
			_filename = Encoding.UTF8.GetString(utf8_filename);
		}
		
		public void Pack(Stream stream) {
			BinaryWriter writer = new BinaryWriter(stream);
			Pack(writer);
		}
		
		public void Pack(BinaryWriter writer) {
			// A null name is written as length 0 and reads back as an empty string, which
			// String.Equals does not treat as equal to null.
			if (_filename != null) {
				byte[] utf8_filename = Encoding.UTF8.GetBytes(_filename);
				writer.Write((byte)utf8_filename.Length);
				writer.Write(utf8_filename);
			} else {
				writer.Write((byte)0);
			}
		}
		
		public int Size {
			get {
				int size = 0;
				// Start size
				size += 1;
				if (filename != null) {
				  // For "map.é" this gives 1 + 6 = 7, since é takes two UTF-8 bytes.
				  size += System.Text.Encoding.UTF8.GetByteCount(filename);
				}
				return size;
			}
		}

		public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
			if (ReferenceEquals(a1, a2)) {
				return true;
			}
			if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) {
				return false;
			}
			if (a1.Count != a2.Count) {
				return false;
			}
			for (int i = 0; i < a1.Count; ++i) {
				if (!a1[i].Equals(a2[i])) {
					return false;
				}
			}
			return true;
		}
		
		public static bool operator == (SetRoadMapFileName a, SetRoadMapFileName b) {
			if (ReferenceEquals(a, null)) {
				return ReferenceEquals(b, null);
			}
			return a.Equals(b);
 		}
		
		public static bool operator != (SetRoadMapFileName a, SetRoadMapFileName b) {
			return !(a == b);
		}
		
		public override bool Equals(object obj) {
			return Equals(obj as SetRoadMapFileName);
		}
		
		public bool Equals(SetRoadMapFileName p) {
			if (ReferenceEquals(p, null)) {
				return false;
			}
			return String.Equals(_filename, p._filename);
		}
		
		public override int GetHashCode() {
			// The name is not hashed, so every instance returns 17; equal instances still hash
			// alike.
			int result = 17;
			return result;
		}
	}
}
