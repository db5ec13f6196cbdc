using UnityEngine;

namespace Cyvavio.Audio
{
  using AudioEngine.Multiplexer;
  using AudioMetaData;
  using AudioMetaData.GameEvent;
  using AudioMetaData.GameParameter;
  using GameState = AudioMetaData.GameState;

  /// <summary>
  /// Game interface for performing Audio related tasks
  /// </summary>
  public class GameAudioClient
  {
    /// <summary>
    /// Volumes are kept as bytes and posted to the audio engine as they are; the stored defaults
    /// are 100, so values above 255 cannot be held.
    /// </summary>
    private static byte _volumeMusic;
    private static byte _volumeSFX;
    private static byte _volumeVoice;
    private static byte _volumeVehicleThrottle;

    /// <summary>
    /// Post an audio event
    /// </summary>
    /// <param name="audioEvent">The audio event to be played.</param>
    /// <param name="gameObject">The game object type the event is played on.</param>
    /// <param name="handler">The anonymous callback handler.</param>
    public static ushort PostAudioEvent(GenericEvent audioEvent,
                                                      GameObjectType gameObject,
                                                      AudioCallbackFlag callbackFlag = AudioCallbackFlag.EventNone,
                                                      CallbackHandler handler = null)
    {
      UnityAudioClient client = UnityAudioClient.Instance;
      return client.PostEvent(audioEvent, gameObject, callbackFlag, handler);
    }

    /// <summary>
    /// Posts a UI event.
    /// </summary>
    /// <param name="uiEvent">The UI event.</param>
    public static void PostUIEvent(GenericEvent uiEvent)
    {
      // UI sounds are always posted on the UI game object with no callback, so the returned play
      // id is discarded.
      GameAudioClient.PostAudioEvent(uiEvent, GameObjectType.UI);
    }

    /// <summary>
    /// Sets the music state.
    /// </summary>
    /// <param name="musicState">State of the music.</param>
    /// <param name="interrupt">if set to <c>true</c> [interrupt].</param>
    public static void SetMusicState(GameState.Musicstate musicState, bool interrupt = false, uint minDurationInMilliSeconds = 0)
    {
      UnityAudioClient client = UnityAudioClient.Instance;
      client.PostMusicState(musicState, interrupt, minDurationInMilliSeconds);
    }

    /// <summary>
    /// Unregisters the callback handler.
    /// </summary>
    /// <param name="playId">The play identifier.</param>
    public static void UnregisterCallbackHandler(ushort playId)
    {
      UnityAudioClient client = UnityAudioClient.Instance;
      client.UnregisterCallbackHandler(playId);
    }

    /// <summary>
    /// The music volume.
    /// </summary>
    public static byte VolumeMusic
    {
      get
      {
        return _volumeMusic;
      }
      set
      {
        // The cached value is updated first so the getter reflects the new volume even before the
        // engine receives it.
        _volumeMusic = value;

        UnityAudioClient client = UnityAudioClient.Instance;
        // GameObjectType.Invalid is passed for every volume parameter, the same value
        // OnApplicationStarted uses.
        client.PostParameter(ParameterType.Volume_Music, value, GameObjectType.Invalid);

        // Each setter writes and saves the prefs immediately, so dragging a slider triggers one
        // save per changed value.
        CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.AudioVolumeMusic, value);
        CyvavioPrefs.Save();
      }
    }

    /// <summary>
    /// The SFX volume.
    /// </summary>
    public static byte VolumeSFX
    {
      get
      {
        return _volumeSFX;
      }
      set
      {
        _volumeSFX = value;

        UnityAudioClient client = UnityAudioClient.Instance;
        client.PostParameter(ParameterType.Volume_Sfx, value, GameObjectType.Invalid);

        CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.AudioVolumeSfx, value);
        CyvavioPrefs.Save();
      }
    }

    /// <summary>
    /// The voice volume.
    /// </summary>
    public static byte VolumeVoice
    {
      get
      {
        return _volumeVoice;
      }
      set
      {
        _volumeVoice = value;

        UnityAudioClient client = UnityAudioClient.Instance;
        client.PostParameter(ParameterType.Volume_Voice, value, GameObjectType.Invalid);

        CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.AudioVolumeVoice, value);
        CyvavioPrefs.Save();
      }
    }

    /// <summary>
    /// The throttle volume
    /// </summary>
    public static byte VolumeVehicleThrottle
    {
      get
      {
        return _volumeVehicleThrottle;
      }
      set
      {
        // Same order as the other volume setters: cache, post to the engine, then persist.
        _volumeVehicleThrottle = value;
        UnityAudioClient client = UnityAudioClient.Instance;
        client.PostParameter(ParameterType.Car_Throttlevolume, value, GameObjectType.Invalid);
        CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.AudioVolumeThrottle, value);
        CyvavioPrefs.Save();
      }
    }

    /// <summary>
    /// Application started callback.
    /// </summary>
    public static void OnApplicationStarted()
    {
      // Stored volumes must be loaded before posting; otherwise the engine would receive the
      // zeroed byte defaults.
      LoadStoredVolumeValues();
      // The parameters are posted directly instead of through the property setters, which would
      // save every pref back to storage for nothing.
      UnityAudioClient client = UnityAudioClient.Instance;
      client.PostParameter(ParameterType.Volume_Music, _volumeMusic, GameObjectType.Invalid);
      client.PostParameter(ParameterType.Volume_Sfx, _volumeSFX, GameObjectType.Invalid);
      client.PostParameter(ParameterType.Volume_Voice, _volumeVoice, GameObjectType.Invalid);
      client.PostParameter(ParameterType.Car_Throttlevolume, _volumeVehicleThrottle, GameObjectType.Invalid);
    }

    /// <summary>
    /// Load volume prefs
    /// </summary>
    public static void LoadStoredVolumeValues() {
      // A missing pref defaults to 100. The cast to byte truncates, so a stored value of 300 would
      // load as 44.
      _volumeMusic = (byte)CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.AudioVolumeMusic, 100);
      _volumeSFX = (byte)CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.AudioVolumeSfx, 100);
      _volumeVoice = (byte)CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.AudioVolumeVoice, 100);
      _volumeVehicleThrottle = (byte)CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.AudioVolumeThrottle, 100);
    }
  }
}
