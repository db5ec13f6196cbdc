using System;
using System.Linq;


using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;

/// <summary>
/// Static access to the list of map files the engine reports as ready to start a game.
/// </summary>
public class MapData {

  public static Action MapFilesUpdated;

  #region Delegates

  // delegate used to remove circular dependency with ExternalMessage.
  private class MapDataDelegate {
    public MapDataDelegate() {
      // Subscribes once when the static delegate is created, so replies are handled even before
      // any refresh request.
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.updateMapFileList, this, this.HandleUpdateMapFileListCallback);
    }

    public void HandleUpdateMapFileListCallback(FromEngineMessage message) {
      MapData._mapFileList = message.updateMapFileList;
      // Notifies listeners attached to MapFilesUpdated, if any, when a reply arrives.
      if (MapData.MapFilesUpdated != null) {
        MapData.MapFilesUpdated ();
      }
    }

    public void RefreshMapFileList() {
      ToEngineMessage msg = new ToEngineMessage();
      msg.requestMapFileUpdateAll = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
    }
  }

  // for processing different messages.
  private static MapDataDelegate _mapDataDelegate = new MapDataDelegate();

  /// <summary>
  /// Starts as an empty array so MapFileList is never null before the first reply.
  /// </summary>
  private static MapFileList _mapFileList = new MapFileList(new String[0]);

  #endregion

  public MapData() {
    
  }


  /// 
  /// call this to refresh data from engine
  /// 
  /// 
  public static void RefreshMapFileList() {
    _mapDataDelegate.RefreshMapFileList();
  }

  /// 
  /// list of map names that are ready to be used to start a game.
  /// 
  /// 
  public static string[] MapFileList {
    get {
      return _mapFileList.mapFileNames;
    }
  }
}
