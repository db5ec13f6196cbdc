/*
 * Keeps the engine's list of playback recordings and sends load, delete and refresh requests to
 * the engine. The static delegate subscribes to the engine's list callback when the class is first
 * used. RefreshPlaybackList sends a request; the reply replaces the stored list and raises
 * PlaybackListUpdated. Deleting does not refresh the list itself.
 */
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;
using System;
using System.Text;

public class PlaybackService  {


  /// <summary>
  /// Must have a subscriber before a list reply arrives, since it is invoked directly.
  /// </summary>
  public static Action PlaybackListUpdated;

  /// <summary>
  /// Starts empty, so PlaybackNames is an empty array until the first reply.
  /// </summary>
  private static PlaybackList _playbackList = new PlaybackList(new string[] { });

  private static PlaybackService.PlaybackDelegate _delegate = new PlaybackService.PlaybackDelegate();

  private class PlaybackDelegate {

    public PlaybackDelegate() {
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
        Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.updateGamePlaybackListCallback, this,
        this.HandleUpdateGamePlaybackListCallback);
    }

    public void HandleUpdateGamePlaybackListCallback(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message) {
      PlaybackService._playbackList = message.updateGamePlaybackListCallback;
      PlaybackService.PlaybackListUpdated();
    }

    public void RefreshPlaybackList() {
      ToEngineMessage m = new ToEngineMessage();
      m.requestPlaybackList = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(m);
    }
  }

  public static string[] PlaybackNames {
    get {
      // Returns the engine's array itself, replaced whole on each update.
      return _playbackList.directoryNames;
    }
  }

  public static void RefreshPlaybackList() {
    _delegate.RefreshPlaybackList();
  }


  public static void LoadPlayback(string filename) {
    StringBuilder gameOptions = new StringBuilder();
    // The file name is the only game option passed to the playback game.
    gameOptions.Append(filename);
    DAS.Warn("PlaybackService.LoadPlayback", filename);
    GameService.SendStartPlaybackGame(gameOptions);
  }

  public static void DeletePlayback(string filename) {
    ToEngineMessage m = new ToEngineMessage();
    m.deletePlayback = new DeletePlayback(filename);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(m);
  }

}
