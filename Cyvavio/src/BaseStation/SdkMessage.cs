/*
 * Wraps a single SdkMessageContents and hands packing, unpacking, sizing, equality and hashing to
 * it, adding no bytes of its own. The parameterless constructor and the setter keep the wrapped
 * value non-null. The stream and reader constructors instead assign it directly from a contents
 * object built from the reader. The byte layout and Size are therefore decided entirely by the
 * contents type.
 */
using System;
using System.IO;
using System.Collections.Generic;


namespace BaseStation {

public class SdkMessage {
    private SdkMessageContents _messageContents;

    /// <summary>
    /// Starts with a fresh contents object so that Pack, Size, Equals and GetHashCode have
    /// something to call on.
    /// </summary>
    public SdkMessage() {
        messageContents = new SdkMessageContents();
    }

    public SdkMessage(SdkMessageContents messageContents) {
        this.messageContents = messageContents;
    }

    public SdkMessage(Stream stream) {
        Unpack(stream);
    }

    public SdkMessage(BinaryReader reader) {
        Unpack(reader);
    }

    public SdkMessageContents messageContents {
        get {
            return _messageContents;
        }
        // Rejects null because every other member dereferences the contents without checking.
        set {
            if (value == null) {
                throw new System.ArgumentNullException("messageContents cannot be null.", "value");
            }
            _messageContents = value;
        }
    }

    
    /// <summary>
    /// Uses the setter, so null is rejected here too. It returns the same instance for chaining.
    /// </summary>
    public SdkMessage Initialize( SdkMessageContents messageContents) {
        this.messageContents = messageContents;
        return this;
    }

    public void Unpack(Stream stream) {
        BinaryReader reader = new BinaryReader(stream);
        Unpack(reader);
    }

    /// <summary>
    /// Assigns the field directly, skipping the setter. The contents constructor decides how many
    /// bytes are read.
    /// </summary>
    public void Unpack(BinaryReader reader) {
        _messageContents = new SdkMessageContents(reader);
    }

    public void Pack(Stream stream) {
        BinaryWriter writer = new BinaryWriter(stream);
        Pack(writer);
    }

    public void Pack(BinaryWriter writer) {
        _messageContents.Pack(writer);
    }

    /// <summary>
    /// Equal to the contents size, since the wrapper writes nothing else.
    /// </summary>
    public int Size {
        get {
            int s = 0;
            s += messageContents.Size;
            return s;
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
        for (int i = 0; i < a1.Count; i++) {
            if (!a1[i].Equals(a2[i])) {
                return false;
            }
        }
        return true;
    }

    public static bool operator == (SdkMessage a, SdkMessage b) {
        if (ReferenceEquals(a, null)) {
            return ReferenceEquals(b, null);
        }
        return a.Equals(b);
    }

    public static bool operator != (SdkMessage a, SdkMessage b)
    {
        return !(a == b);
    }

    public override bool Equals(System.Object obj) {
        return Equals(obj as SdkMessage);
    }

    public bool Equals (SdkMessage p) {
        if (ReferenceEquals(p, null)) {
            return false;
        }


               
        // Two wrappers are equal exactly when their contents compare equal.
        return _messageContents.Equals(p._messageContents);

    }

    /// <summary>
    /// Depends only on the contents hash, so it changes whenever the contents are replaced.
    /// </summary>
    public override int GetHashCode() {
        int hash = 17;

        hash = hash * 23 + _messageContents.GetHashCode();

        return hash;
    }
}
}
