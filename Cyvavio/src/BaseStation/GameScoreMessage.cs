/*
 * Holds exactly one of four score payloads (battle, tag, time-trial or race) plus a tag saying
 * which one is present, and converts it to and from bytes. On the wire it is one tag byte followed
 * by the chosen payload's own packed bytes. Unpack reads the tag and then hands the same reader to
 * that payload's constructor, and Pack mirrors this with the payload's Pack. The typed properties,
 * Initialize and Unpack all keep _tag and _state paired, and Size, Pack and equality rely on that
 * pairing.
 */
using System;
using System.IO;

namespace BaseStation
{
/// <summary>
/// Auto Generated Code
/// </summary>
public class GameScoreMessage
{
    /// <summary>
    /// Tag values travel as a single byte, so every member must fit in 0–255. INVALID marks an
    /// empty union and is the starting tag of a new instance.
    /// </summary>
    public enum Tag : int
    {
        battleScore = 0,
        tagScore = 1,
        timeTrialScore = 2,
        raceScore = 3,
        INVALID = 255
        }
    /// <summary>
    /// Boxed payload whose runtime type is expected to match _tag. Only the typed setters,
    /// Initialize and Unpack replace it.
    /// </summary>
    private object _state;
    private GameScoreMessage.Tag _tag = GameScoreMessage.Tag.INVALID;
    public GameScoreMessage()
    {
    }
    
    public GameScoreMessage(Stream stream)
    {
        Unpack(stream);
    }
    
    public GameScoreMessage(BinaryReader reader)
    {
        Unpack(reader);
    }

    public GameScoreMessage.Tag GetTag()
    {
        return _tag;
    }

    public object GetState()
    {
        return _state;
    }

    /// <summary>
    /// The getter throws InvalidOperationException when another member is stored. Assigning null
    /// sets the tag to INVALID, while a non-null value replaces whatever member was held before.
    /// The other three members work the same way.
    /// </summary>
    public BattleScoreMessage battleScore
    {
        get {
            if (_tag != Tag.battleScore)
                throw new InvalidOperationException(
                    string.Format("Cannot access union member \"battleScore\" when a value of type {0} is stored.", _tag.ToString()));
            return (BattleScoreMessage) _state;
        }
        set {
            _tag = (value != null) ? Tag.battleScore : Tag.INVALID;
            _state = value;
        }
    }
    
    public TagScoreMessage tagScore
    {
        get {
            if (_tag != Tag.tagScore)
                throw new InvalidOperationException(
                    string.Format("Cannot access union member \"tagScore\" when a value of type {0} is stored.", _tag.ToString()));
            return (TagScoreMessage) _state;
        }
        set {
            _tag = (value != null) ? Tag.tagScore : Tag.INVALID;
            _state = value;
        }
    }
    
    public TimeTrialScoreMessage timeTrialScore
    {
        get {
            if (_tag != Tag.timeTrialScore)
                throw new InvalidOperationException(
                    string.Format("Cannot access union member \"timeTrialScore\" when a value of type {0} is stored.", _tag.ToString()));
            return (TimeTrialScoreMessage) _state;
        }
        set {
            _tag = (value != null) ? Tag.timeTrialScore : Tag.INVALID;
            _state = value;
        }
    }
    
    public RaceScoreMessage raceScore
    {
        get {
            if (_tag != Tag.raceScore)
                throw new InvalidOperationException(
                    string.Format("Cannot access union member \"raceScore\" when a value of type {0} is stored.", _tag.ToString()));
            return (RaceScoreMessage) _state;
        }
        set {
            _tag = (value != null) ? Tag.raceScore : Tag.INVALID;
            _state = value;
        }
    }

    /// <summary>
    /// Picks the tag from the compile-time type argument T, not from the runtime type of state.
    /// Initialize&lt;object&gt;(someRaceScore) matches no branch, so the state is dropped and the
    /// tag becomes INVALID. A null state with a matching T keeps the tag but holds a null payload,
    /// which Pack and Size reject. Returns this so that calls can be chained.
    /// </summary>
    public GameScoreMessage Initialize<T>(T state)
    {
        _state = state;
        if (typeof(T) == typeof(BattleScoreMessage)) {
            _tag = Tag.battleScore;
        } else     if (typeof(T) == typeof(TagScoreMessage)) {
            _tag = Tag.tagScore;
        } else     if (typeof(T) == typeof(TimeTrialScoreMessage)) {
            _tag = Tag.timeTrialScore;
        } else     if (typeof(T) == typeof(RaceScoreMessage)) {
            _tag = Tag.raceScore;
        } else {
            _state = null;
            _tag = Tag.INVALID;
        }
        return this;
    }

    public void Unpack(Stream stream)
    {
        // The reader is not disposed, so the caller's stream stays open, and reading starts at its
        // current position.
        BinaryReader reader = new BinaryReader(stream);
        this.Unpack(reader);
    }

    public void Unpack(BinaryReader reader)
    {
        // The payload constructor reads its fields straight after this byte, so the tag must come
        // first.
        Tag tag = (Tag)reader.ReadByte();
        switch (tag) {
        case Tag.battleScore:
        battleScore = new BattleScoreMessage(reader);
        break;
        
        case Tag.tagScore:
        tagScore = new TagScoreMessage(reader);
        break;
        
        case Tag.timeTrialScore:
        timeTrialScore = new TimeTrialScoreMessage(reader);
        break;
        
        case Tag.raceScore:
        raceScore = new RaceScoreMessage(reader);
        break;
        
        // For any byte other than 0–3, including 255, no payload bytes are read and _state keeps
        // its previous value.
        default:
            break;
        }
        this._tag = tag;
    }

    public void Pack(Stream stream)
    {
        BinaryWriter writer = new BinaryWriter(stream);
        this.Pack(writer);
    }

    public void Pack(BinaryWriter writer)
    {
        // The tag goes first so that Unpack can choose the payload type before reading it. For
        // INVALID, only the single byte 255 is written.
        writer.Write((byte)GetTag());
        switch (GetTag()) {
        case Tag.battleScore:
        // The tag already matches here, so the getter cannot throw. This check stops a null
        // payload, such as one left by Initialize with a null state, before Pack is called on it.
        if (battleScore == null) {
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
        }
        battleScore.Pack(writer);
        break;

        case Tag.tagScore:
        if (tagScore == null) {
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
        }
        tagScore.Pack(writer);
        break;

        case Tag.timeTrialScore:
        if (timeTrialScore == null) {
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
        }
        timeTrialScore.Pack(writer);
        break;

        case Tag.raceScore:
        if (raceScore == null) {
            throw new InvalidOperationException("Arrays in messages may not have null entries.");
        }
        raceScore.Pack(writer);
        break;

        default:
            break;
        }
    }

    /// <summary>
    /// Counts the bytes Pack writes: one tag byte plus the payload's Size. A race score gives 1 +
    /// 10 = 11, a tag or time-trial score gives 1 + 14 = 15, and INVALID gives 1.
    /// </summary>
    public int Size {
        get {
            int size = 0;
            // size byte for tag
            size += 1;
            switch (GetTag()) {
            case Tag.battleScore:
            if (battleScore == null) {
                throw new InvalidOperationException("Messages may not have null members.");
            }
            size += battleScore.Size;
            break;

            case Tag.tagScore:
            if (tagScore == null) {
                throw new InvalidOperationException("Messages may not have null members.");
            }
            size += tagScore.Size;
            break;

            case Tag.timeTrialScore:
            if (timeTrialScore == null) {
                throw new InvalidOperationException("Messages may not have null members.");
            }
            size += timeTrialScore.Size;
            break;

            case Tag.raceScore:
            if (raceScore == null) {
                throw new InvalidOperationException("Messages may not have null members.");
            }
            size += raceScore.Size;
            break;

            default:
                break;
            }
            return size;
        }
    }
    
    /// <summary>
    /// Two null references compare equal. Otherwise the left side's Equals decides, and it returns
    /// false for a null right side.
    /// </summary>
    public static bool operator ==(GameScoreMessage a, GameScoreMessage b)
    {
        if (Object.ReferenceEquals (a, null))
            return Object.ReferenceEquals (b, null);
        return a.Equals (b);
    }

    public static bool operator !=(GameScoreMessage a, GameScoreMessage b)
    {
        return !(a == b);
    }

    public override bool Equals (object obj)
    {
        return Equals(obj as GameScoreMessage);
    }
    
    /// <summary>
    /// Requires matching tags and payloads that are equal by their own field-by-field Equals.
    /// </summary>
    public bool Equals(GameScoreMessage p)
    {
        if (object.ReferenceEquals (p, null))
            return false;
        
        return
            _tag == p._tag &&
            _state.Equals(p._state);
    }

    /// <summary>
    /// Computes (17 * 23 + tagHash) * 23 + stateHash, so equal tags with equal payloads give equal
    /// hashes.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + _tag.GetHashCode();
        hash = hash * 23 + _state.GetHashCode();
        return hash;
    }
}
}
