/*
 * Describes one player and converts it to and from a binary stream. Its fields are an id, a player
 * type, a 32-bit definition id, three UTF-8 text fields, two version bytes, a client type byte and
 * an avatar. Each text field is stored as a one-byte length followed by its UTF-8 bytes, which is
 * why the setters refuse strings longer than 255 encoded bytes. Unpack reads the fields in exactly
 * the order Pack writes them, and ends by letting the avatar read its own bytes from the same
 * reader. Size adds up the same pieces, and equality covers every field while the hash leaves out
 * the three strings.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyvavio.DriveEngine.ExternalInterface.PlayerService
{
    public class PlayerData
    {
        private byte _playerId;
        private GamePlayerType _gamePlayerType;
        private uint _commanderDefinitionId;
        private string _name;
        private string _bundleVersion;
        private byte _appVersion;
        private byte _contentVersion;
        private string _group;
        private byte _clientType;
        private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll _avatar;

        /// <summary>
        /// Creates an empty avatar so that Pack, Size, Equals and GetHashCode can dereference it.
        /// The strings stay null and pack as zero-length.
        /// </summary>
        public PlayerData() {
          avatar = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll();
        }

        /// <summary>
        /// Goes through every setter in order, so a string over 255 UTF-8 bytes, or a null avatar,
        /// makes construction throw.
        /// </summary>
        public PlayerData(byte playerId, GamePlayerType gamePlayerType, uint commanderDefinitionId, string name, string bundleVersion, byte appVersion, byte contentVersion, string group, byte clientType, Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll avatar)
        {
            this.playerId = playerId;
            this.gamePlayerType = gamePlayerType;
            this.commanderDefinitionId = commanderDefinitionId;
            this.name = name;
            this.bundleVersion = bundleVersion;
            this.appVersion = appVersion;
            this.contentVersion = contentVersion;
            this.group = group;
            this.clientType = clientType;
            this.avatar = avatar;
        }

        public PlayerData(System.IO.Stream stream) {
          Unpack(stream);
        }

        public PlayerData(System.IO.BinaryReader reader) {
          Unpack(reader);
        }

        public byte playerId {
          get { return _playerId; }
          set { _playerId = value; }
        }

        public GamePlayerType gamePlayerType {
          get { return _gamePlayerType; }
          set { _gamePlayerType = value; }
        }

        public uint commanderDefinitionId {
          get { return _commanderDefinitionId; }
          set { _commanderDefinitionId = value; }
        }

        public string name {
          get { return _name; }
          set {
            // The limit counts encoded bytes, not characters. 128 copies of 'é', at 2 bytes each
            // in UTF-8, make 256 bytes and are rejected, while 255 ASCII letters pass. Null and
            // empty skip the check.
            if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new ArgumentException("name string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _name = value;
          }
        }

        public string bundleVersion {
          get { return _bundleVersion; }
          set {
            if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new ArgumentException("bundleVersion string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _bundleVersion = value;
          }
        }

        public byte appVersion {
          get { return _appVersion; }
          set { _appVersion = value; }
        }

        public byte contentVersion {
          get { return _contentVersion; }
          set { _contentVersion = value; }
        }

        public string group {
          get { return _group; }
          set {
            if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
              throw new ArgumentException("group string is too long. Must decode to less than or equal to 255 bytes.", "value");
            }
            _group = value;
          }
        }

        public byte clientType {
          get { return _clientType; }
          set { _clientType = value; }
        }

        public Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll avatar {
          get { return _avatar; }
          set {
            if (value == null) {
              throw new ArgumentNullException("avatar cannot be null.", "value");
            }
            _avatar = value;
          }
        }

        /// <summary>
        /// Assigns in parameter order through the setters. If a later setter throws, for example on
        /// a long group string, the fields set before it have already changed, so the instance is
        /// left partly updated.
        /// </summary>
        public PlayerData Initialize(byte playerId, GamePlayerType gamePlayerType, uint commanderDefinitionId, string name, string bundleVersion, byte appVersion, byte contentVersion, string group, byte clientType, Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll avatar)
        {
            this.playerId = playerId;
            this.gamePlayerType = gamePlayerType;
            this.commanderDefinitionId = commanderDefinitionId;
            this.name = name;
            this.bundleVersion = bundleVersion;
            this.appVersion = appVersion;
            this.contentVersion = contentVersion;
            this.group = group;
            this.clientType = clientType;
            this.avatar = avatar;
            return this;
        }

        public void Unpack(System.IO.Stream stream) {
          BinaryReader reader = new BinaryReader(stream);
          Unpack(reader);
        }

        /// <summary>
        /// Must mirror Pack field for field. Values go straight into the backing fields, so the
        /// setter checks do not run, though each one-byte length already caps a string read here at
        /// 255 bytes.
        /// </summary>
        public void Unpack(System.IO.BinaryReader reader) {
            _playerId = reader.ReadByte();
            _gamePlayerType = (GamePlayerType)reader.ReadByte();
            // BinaryReader reads the uint as four bytes, least significant first, matching how
            // BinaryWriter writes it.
            _commanderDefinitionId = reader.ReadUInt32();
            // A zero length decodes to an empty string, so a name that was null when packed comes
            // back as "" rather than null.
            byte nameLength = reader.ReadByte();
            // ReadBytes returns fewer bytes than asked if the stream ends early, so a truncated
            // buffer decodes to a shorter string instead of throwing.
            byte[] nameBuffer = reader.ReadBytes(nameLength);
            _name = System.Text.Encoding.UTF8.GetString(nameBuffer);
            byte bundleVersionLength = reader.ReadByte();
            byte[] bundleVersionBuffer = reader.ReadBytes(bundleVersionLength);
            _bundleVersion = System.Text.Encoding.UTF8.GetString(bundleVersionBuffer);
            _appVersion = reader.ReadByte();
            _contentVersion = reader.ReadByte();
            byte groupLength = reader.ReadByte();
            byte[] groupBuffer = reader.ReadBytes(groupLength);
            _group = System.Text.Encoding.UTF8.GetString(groupBuffer);
            _clientType = reader.ReadByte();
            // The avatar reads its own bytes from the same reader and comes last, as it does in
            // Pack.
            _avatar = new Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll(reader);
        }

        public void Pack(System.IO.Stream stream) {
          BinaryWriter writer = new BinaryWriter(stream);
          Pack(writer);
        }

        public void Pack(System.IO.BinaryWriter writer) {
            writer.Write(_playerId);
            writer.Write((byte)_gamePlayerType);
            // Written as four little-endian bytes.
            writer.Write(_commanderDefinitionId);
            // A null string is written as length 0, the same bytes as an empty one. The single
            // length byte holds the encoded length only when it is at most 255, which the setter
            // enforces.
            if (_name != null) {
              byte[] nameBuffer = System.Text.Encoding.UTF8.GetBytes(_name);
              writer.Write((byte)nameBuffer.Length);
              writer.Write(nameBuffer);
            } else {
              writer.Write((byte)0);
            }
            if (_bundleVersion != null) {
              byte[] bundleVersionBuffer = System.Text.Encoding.UTF8.GetBytes(_bundleVersion);
              writer.Write((byte)bundleVersionBuffer.Length);
              writer.Write(bundleVersionBuffer);
            } else {
              writer.Write((byte)0);
            }
            writer.Write(_appVersion);
            writer.Write(_contentVersion);
            if (_group != null) {
              byte[] groupBuffer = System.Text.Encoding.UTF8.GetBytes(_group);
              writer.Write((byte)groupBuffer.Length);
              writer.Write(groupBuffer);
            } else {
              writer.Write((byte)0);
            }
            writer.Write(_clientType);
            // The avatar is written last, after the client type byte, matching where Unpack reads
            // it.
            _avatar.Pack(writer);
        }

        /// <summary>
        /// Twelve fixed bytes, plus each string's UTF-8 byte count, plus the avatar's own Size.
        /// With name "Ann", a null bundle version and an empty group, that is 12 + 3 + 0 + 0 = 15
        /// plus avatar.Size.
        /// </summary>
        public int Size {
          get {
            int size = 0;
            // _playerId size
            size += 1;
            // _gamePlayerType size
            size += 1;
            // _commanderDefinitionId size
            size += 4;
            // _name size
            size += 1;
            if (name != null) {
              size += System.Text.Encoding.UTF8.GetByteCount(name);
            }
            // _bundleVersion size
            size += 1;
            if (bundleVersion != null) {
              size += System.Text.Encoding.UTF8.GetByteCount(bundleVersion);
            }
            // _appVersion size
            size += 1;
            // _contentVersion size
            size += 1;
            // _group size
            size += 1;
            if (group != null) {
              size += System.Text.Encoding.UTF8.GetByteCount(group);
            }
            // _clientType size
            size += 1;
            // _avatar size
            size += avatar.Size;
            return size;
          }
        }

        /// <summary>
        /// Element-wise list comparison with Equals. Identical or both-null lists match, a single
        /// null list or a count mismatch does not, and a null element in a1 at a compared index
        /// throws.
        /// </summary>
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
          for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) {
              return false;
            }
          }
          return true;
        }

        /// <summary>
        /// A null left operand equals only a null right operand; otherwise the field comparison in
        /// Equals decides.
        /// </summary>
        public static bool operator ==(PlayerData a, PlayerData b) {
            // If both are an exact reference, or both are null, they are the same.
            if (ReferenceEquals(a, null)) {
              return ReferenceEquals(b, null);
            }

            // Return true if the fields match.
            // Otherwise return false.
            return a.Equals(b);
        }

        public static bool operator !=(PlayerData a, PlayerData b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return Equals(obj as PlayerData);
        }

        /// <summary>
        /// Strings are compared ordinally with String.Equals, so null and "" count as different
        /// here even though both pack to the same bytes.
        /// </summary>
        public bool Equals(PlayerData p) {
            // If the other object is null, they cannot be the same
            if (System.Object.ReferenceEquals(p, null)) {
              return false;
            }
            // Return true if the fields match.
            return 
                   (_playerId.Equals(p._playerId)) &&
                   (_gamePlayerType.Equals(p._gamePlayerType)) &&
                   (_commanderDefinitionId.Equals(p._commanderDefinitionId)) &&
                   (String.Equals(_name, p._name)) &&
                   (String.Equals(_bundleVersion, p._bundleVersion)) &&
                   (_appVersion.Equals(p._appVersion)) &&
                   (_contentVersion.Equals(p._contentVersion)) &&
                   (String.Equals(_group, p._group)) &&
                   (_clientType.Equals(p._clientType)) &&
                   (_avatar.Equals(p._avatar));
        }

        /// <summary>
        /// The three strings are not mixed in. Equal objects still get equal hashes, but players
        /// that differ only in name, version string or group share a hash.
        /// </summary>
        public override int GetHashCode() {
            // Use Josh Bloch's suggested hashing strategy from "Effective Java".
            int hash = 17;
            hash = (hash * 23) + _playerId.GetHashCode();
            hash = (hash * 23) + _gamePlayerType.GetHashCode();
            hash = (hash * 23) + _commanderDefinitionId.GetHashCode();
            hash = (hash * 23) + _appVersion.GetHashCode();
            hash = (hash * 23) + _contentVersion.GetHashCode();
            hash = (hash * 23) + _clientType.GetHashCode();
            hash = (hash * 23) + _avatar.GetHashCode();
            return hash;
        }
    }
}
