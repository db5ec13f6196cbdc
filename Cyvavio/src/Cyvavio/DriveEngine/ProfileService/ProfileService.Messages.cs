/*
 * Defines two nested binary messages for recorded game results: GameResultSummary describes one
 * game and its players, and GameResultHistoryStore holds a list of summaries. Both follow the same
 * pack, unpack and size pattern. The store drives each summary's Pack, Unpack and Size in a loop,
 * and each summary in turn drives its GameResultSummaryPlayer entries. Array counts are written as
 * prefixes sized to each limit: one byte for players and two bytes for games.
 */
#pragma warning disable 162
#pragma warning disable 219

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cyvavio.DriveEngine.ProfileService;

namespace Cyvavio.DriveEngine.ProfileService {

/// <summary>
/// Wire layout in order: 8-byte time, 1-byte game type, 1-byte goal, 1-byte string length, the
/// UTF-8 track string, 1-byte player count, then each player's own packed bytes.
/// </summary>
public class GameResultSummary {
  private ulong _timeOfGame;
  private byte _gameType;
  private byte _goalToReach;
  private string _trackUniqueString;
  private GameResultSummaryPlayer[] _players;

  public GameResultSummary() {
  }

  public GameResultSummary(ulong timeOfGame, byte gameType, byte goalToReach, string trackUniqueString, GameResultSummaryPlayer[] players) {
    this.timeOfGame = timeOfGame;
    this.gameType = gameType;
    this.goalToReach = goalToReach;
    this.trackUniqueString = trackUniqueString;
    this.players = players;
  }

  public GameResultSummary(Stream stream) {
    Unpack(stream);
  }

  public GameResultSummary(BinaryReader reader) {
    Unpack(reader);
  }

  public ulong timeOfGame
  {
    get { return _timeOfGame; }
    set {
      _timeOfGame = value;
    }
  }

  public byte gameType
  {
    get { return _gameType; }
    set {
      _gameType = value;
    }
  }

  public byte goalToReach
  {
    get { return _goalToReach; }
    set {
      _goalToReach = value;
    }
  }

  public string trackUniqueString
  {
    get { return _trackUniqueString; }
    set {
      // Measured in UTF-8 bytes, because Pack writes the string length as a single byte.
      if (!String.IsNullOrEmpty(value) && System.Text.Encoding.UTF8.GetByteCount(value) > 255) {
        throw new ArgumentException("trackUniqueString string is too long. Must decode to less than or equal to 255 bytes.", "value");
      }
      _trackUniqueString = value;
    }
  }

  public GameResultSummaryPlayer[] players
  {
    get { return _players; }
    set {
      // Limited to 255 entries because Pack writes the count as one byte; null is allowed and
      // packs as an empty list.
      if (value != null && value.LongLength > 255L) {
        throw new ArgumentException("players variable-length array is too long. Must be less than or equal to 255.", "value");
      }
      _players = value;
    }
  }

  public GameResultSummary Initialize(ulong timeOfGame, byte gameType, byte goalToReach, string trackUniqueString, GameResultSummaryPlayer[] players) {
    this.timeOfGame = timeOfGame;
    this.gameType = gameType;
    this.goalToReach = goalToReach;
    this.trackUniqueString = trackUniqueString;
    this.players = players;
    return this;
  }

  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Must follow Pack's order field by field. The player count byte sizes a new array, and each
  /// player is built from the same reader, so the reader moves through every nested player before
  /// returning.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    _timeOfGame = reader.ReadUInt64();
    _gameType = reader.ReadByte();
    _goalToReach = reader.ReadByte();
    int ___trackUniqueStringLength = (int)reader.ReadByte();
    byte[] bytes___trackUniqueString = reader.ReadBytes(___trackUniqueStringLength);
    _trackUniqueString = System.Text.Encoding.UTF8.GetString(bytes___trackUniqueString);
    int ___playersLength = (int)reader.ReadByte();
    _players = new GameResultSummaryPlayer[___playersLength];
    for (int i___players = 0; i___players < ___playersLength; i___players++) {
      _players[i___players] = new GameResultSummaryPlayer(reader);
    }
  }

  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    writer.Write(_timeOfGame);
    writer.Write(_gameType);
    writer.Write(_goalToReach);
    if (_trackUniqueString != null) {
      byte[] bytes___trackUniqueString = System.Text.Encoding.UTF8.GetBytes(_trackUniqueString);
      writer.Write((byte)bytes___trackUniqueString.Length);
      writer.Write(bytes___trackUniqueString);
    }
    else {
      writer.Write((byte)0);
    }
    // A null array and an empty array both pack as count 0 and both unpack as an empty array, so
    // null does not survive a round trip.
    if (_players != null) {
      writer.Write((byte)_players.Length);
      for (int i___players = 0; i___players < _players.Length; i___players++) {
        // The check happens per entry while writing, so the count byte and any earlier players are
        // already in the writer when this throws.
        if (_players[i___players] == null) {
          throw new InvalidOperationException("Arrays in messages may not have null entries.");
        }
        _players[i___players].Pack(writer);
      }
    }
    else {
      writer.Write((byte)0);
    }
  }

  public int Size {
    get {
      int __size = 0;
      __size += 8; // _timeOfGame
      __size += 1; // _gameType
      __size += 1; // _goalToReach
      __size += 1; // _trackUniqueStringLength
      if (trackUniqueString != null) {
        __size += System.Text.Encoding.UTF8.GetByteCount(trackUniqueString);
      }
      __size += 1; // _playersLength
      if (players != null) {
        // Each player is counted as a fixed 15 bytes rather than by asking it for its size. With
        // track "t1" and 3 players the total is 8 + 1 + 1 + 1 + 2 + 1 + 45 = 59.
        __size += players.Length * 15;
      }
      return __size;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }

    return true;
  }

  public static bool operator ==(GameResultSummary a, GameResultSummary b) {
    if (ReferenceEquals(a, null))
      return ReferenceEquals(b, null);

    return a.Equals(b);
  }

  public static bool operator !=(GameResultSummary a, GameResultSummary b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as GameResultSummary);
  }

  /// <summary>
  /// Players are compared element by element with their own Equals, so two separate arrays holding
  /// equal players count as equal.
  /// </summary>
  public bool Equals(GameResultSummary p) {
    if (ReferenceEquals(p, null))
      return false;

    return _timeOfGame.Equals(p._timeOfGame)
    && _gameType.Equals(p._gameType)
    && _goalToReach.Equals(p._goalToReach)
    && String.Equals(_trackUniqueString, p._trackUniqueString)
    && ArrayEquals(_players, p._players);
  }

  /// <summary>
  /// Only the three fixed-size fields are hashed. Summaries that differ only in track or players
  /// share a hash, which is still consistent with Equals.
  /// </summary>
  public override int GetHashCode() {
    int hash = 17;
    hash = hash * 23 + _timeOfGame.GetHashCode();
    hash = hash * 23 + _gameType.GetHashCode();
    hash = hash * 23 + _goalToReach.GetHashCode();
    return hash;
  }
}


/// <summary>
/// Stores up to 65535 game summaries behind a two-byte little-endian count.
/// </summary>
public class GameResultHistoryStore {
  private GameResultSummary[] _games;

  public GameResultHistoryStore() {
  }

  public GameResultHistoryStore(GameResultSummary[] games) {
    this.games = games;
  }

  public GameResultHistoryStore(Stream stream) {
    Unpack(stream);
  }

  public GameResultHistoryStore(BinaryReader reader) {
    Unpack(reader);
  }

  public GameResultSummary[] games
  {
    get { return _games; }
    set {
      // 65535 is the largest count that the ushort prefix written by Pack can hold.
      if (value != null && value.LongLength > 65535L) {
        throw new ArgumentException("games variable-length array is too long. Must be less than or equal to 65535.", "value");
      }
      _games = value;
    }
  }

  public GameResultHistoryStore Initialize(GameResultSummary[] games) {
    this.games = games;
    return this;
  }

  public void Unpack(Stream stream) {
    BinaryReader reader = new BinaryReader(stream);
    Unpack(reader);
  }

  /// <summary>
  /// Reads a 2-byte count, then unpacks that many summaries back to back; each summary consumes
  /// exactly its own bytes, including its players, before the next one starts.
  /// </summary>
  public void Unpack(BinaryReader reader) {
    int ___gamesLength = (int)reader.ReadUInt16();
    _games = new GameResultSummary[___gamesLength];
    for (int i___games = 0; i___games < ___gamesLength; i___games++) {
      _games[i___games] = new GameResultSummary(reader);
    }
  }

  public void Pack(Stream stream) {
    BinaryWriter writer = new BinaryWriter(stream);
    Pack(writer);
  }

  public void Pack(BinaryWriter writer) {
    if (_games != null) {
      writer.Write((ushort)_games.Length);
      for (int i___games = 0; i___games < _games.Length; i___games++) {
        if (_games[i___games] == null) {
          throw new InvalidOperationException("Arrays in messages may not have null entries.");
        }
        _games[i___games].Pack(writer);
      }
    }
    else {
      writer.Write((ushort)0);
    }
  }

  /// <summary>
  /// Unlike the summary, this asks each game for its Size, since summaries vary in length; two
  /// games of 59 bytes give 2 + 59 + 59 = 120. A null entry throws here, just as it does in Pack.
  /// </summary>
  public int Size {
    get {
      int __size = 0;
      __size += 2; // _gamesLength
      if (games != null) {
        for (int i___games = 0; i___games < games.Length; i___games++) {
          if (games[i___games] == null) {
            throw new InvalidOperationException("Messages may not have null members.");
          }
          __size += games[i___games].Size;
        }
      }
      return __size;
    }
  }

  public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
    if (ReferenceEquals(a1, a2))
      return true;

    if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null))
      return false;

    if (a1.Count != a2.Count)
      return false;

    for (int i = 0; i < a1.Count; i++) {
      if (!a1[i].Equals(a2[i]))
        return false;
    }

    return true;
  }

  public static bool operator ==(GameResultHistoryStore a, GameResultHistoryStore b) {
    if (ReferenceEquals(a, null))
      return ReferenceEquals(b, null);

    return a.Equals(b);
  }

  public static bool operator !=(GameResultHistoryStore a, GameResultHistoryStore b) {
    return !(a == b);
  }

  public override bool Equals(object obj) {
    return Equals(obj as GameResultHistoryStore);
  }

  public bool Equals(GameResultHistoryStore p) {
    if (ReferenceEquals(p, null))
      return false;

    // Compares the games element by element through GameResultSummary.Equals, so equal contents in
    // separate arrays match.
    return ArrayEquals(_games, p._games);
  }

  /// <summary>
  /// Returns 17 for every store. This is consistent with Equals but spreads stores across no hash
  /// buckets at all.
  /// </summary>
  public override int GetHashCode() {
    int hash = 17;
    return hash;
  }
}

} // ProfileService
