using System;
using System.Collections.Generic;
using System.Text;

using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using NetworkService = Cyvavio.DriveEngine.NetworkService;
using PlayerService = Cyvavio.DriveEngine.ExternalInterface.PlayerService;

//instance of players
//1 player = IGamePlayer in engine

/// 
/// class derived from engine Player.cs 
/// 
public class PlayerData {

  #region Members

  /// 
  /// identifying number
  /// 
  public byte GamePlayerId;

  public Cyvavio.DriveEngine.GamePlayerType PlayerType;

  public uint CommanderId;

  /// 
  /// what your player is called
  /// 
  public string PlayerName;

  public string BundleVersion;

  public byte AppVersion;

  public byte ContentVersion;

  /// 
  /// Denotes which playgroup this player belongs to. Players belonging in the same playgroup
  /// can only be matched against each other.
  /// The PlayerId is a char and can be A-Z.
  public string GroupId;

  /// 
  /// Bitfields of which networking protocols the player supports.
  /// Defined as PlayerConnectionState
  /// 
  public byte ClientType;

  /// 
  /// Defined as PlayerConnectionState
  /// 
  public PlayerService.PlayerConnectionState ConnectionState;

  /// 
  /// Bitfields of connection options the player has available.
  /// 
  public PlayerService.ConnectionFlags ConnectionFlags;

  public AvatarPaperDoll avatarPaperDoll;

  public Dictionary<byte, NetworkService.VehicleLoadout> vehicleLoadouts = new Dictionary<byte, NetworkService.VehicleLoadout>();

  #endregion

  #region Properties

  public NetworkService.DeviceType DeviceType {
    get {
      // A value in the high 4 bits that is not a defined DeviceType falls back to Reserved.
      byte idx = (byte)(ClientType >> 4);
      if (Enum.IsDefined(typeof(NetworkService.DeviceType), idx)) {
        return (NetworkService.DeviceType)idx;
      }
      else {
        return NetworkService.DeviceType.Reserved;
      }
    }
  }

  public NetworkService.SkuType Sku {
    get {
      // An undefined value in the low 4 bits falls back to Unknown.
      byte idx = (byte)(ClientType & 0xF);
      if (Enum.IsDefined(typeof(NetworkService.SkuType), idx)) {
        return (NetworkService.SkuType)idx;
      }
      else {
        return NetworkService.SkuType.Unknown;
      }
    }
  }

  #endregion

  #region Public Methods

  public override string ToString() {
    StringBuilder sb = new StringBuilder("PlayerData ToString");

    sb.Append(" GamePlayerId: " + GamePlayerId);
    sb.Append(" GamePlayerType: " + PlayerType);
    sb.Append(" CommanderId: " + CommanderId);
    sb.Append(" PlayerName: " + PlayerName);
    sb.Append(" BundleVersion: " + BundleVersion);
    sb.Append(" AppVersion: " + AppVersion);
    sb.Append(" ContentVersion: " + ContentVersion);
    sb.Append(" GroupId: " + GroupId);
    sb.Append(" PlayerConnectionState: " + ConnectionState);
    sb.Append(" ConnectionFlags: " + ConnectionFlags);
    // Throws if avatarPaperDoll has not been assigned.
    sb.Append(" AvatarId: " + avatarPaperDoll.character);
    return sb.ToString();
  }

  public bool IsHost() {
    return (PlayerType == GamePlayerType.Host);
  }

  public bool IsRemote() {
    return (PlayerType == GamePlayerType.Remote);
  }

  /// <summary>
  /// Host and Remote count as humans; IsHuman just forwards to this.
  /// </summary>
  public bool IsRC() {
    return (PlayerType == GamePlayerType.Host) || (PlayerType == GamePlayerType.Remote);
  }

  public bool IsHuman() {
    return IsRC();
  }

  public bool IsAI() {
    return (PlayerType == GamePlayerType.Ai) || (PlayerType == GamePlayerType.Drone);
  }

  /// <summary>
  /// Only Ai counts as a commander; drones are AI but not commanders.
  /// </summary>
  public bool IsCommander() {
    return PlayerType == GamePlayerType.Ai;
  }

  public bool IsDrone() {
    return PlayerType == GamePlayerType.Drone;
  }

  public bool IsNetworkConnectionTypeAvailable(NetworkService.ConnectionType connType) {
    PlayerService.ConnectionFlags connTypeFlag;
    switch (connType) {
      case NetworkService.ConnectionType.BLE:
        connTypeFlag = PlayerService.ConnectionFlags.BLE;
        break;
      case NetworkService.ConnectionType.Wifi:
        connTypeFlag = PlayerService.ConnectionFlags.Wifi;
        break;
      case NetworkService.ConnectionType.VirtualNet:
        connTypeFlag = PlayerService.ConnectionFlags.VirtualNet;
        break;
      case NetworkService.ConnectionType.VirtualWifi:
        connTypeFlag = PlayerService.ConnectionFlags.VirtualWifi;
        break;
      case NetworkService.ConnectionType.NoConnection:
      default:
        // should never happen
        connTypeFlag = PlayerService.ConnectionFlags.NoConnection;
        break;
    }

    // True only when every bit of the mask is set in ConnectionFlags.
    return (ConnectionFlags & connTypeFlag) == connTypeFlag;
  }

  #endregion

  /// <summary>A copy of this record (the results keep one, so later lobby updates leave it as it was).</summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
