// The app side of the audio engine in the DriveEngine plug-in, as GameAudioClient calls it: it posts
// events, music states and parameters to the engine as AudioMessageUnion messages and hands each
// AudioCallback the engine sends back to the handler registered for its callback id.
using System.Collections.Generic;
using Cyvavio.AudioEngine.Multiplexer;
using Cyvavio.AudioMetaData;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.AudioMetaData.GameParameter;
using Cyvavio.AudioMetaData.GameState;
using Cyvavio.DriveEngine.ExternalInterface;

namespace Cyvavio.Audio
{
  public class UnityAudioClient
  {
    private static UnityAudioClient _instance;

    public static UnityAudioClient Instance {
      get {
        if (_instance == null) {
          _instance = new UnityAudioClient();
        }
        return _instance;
      }
    }

    // Callback id 0 means "no callback"; ids of registered handlers start at 1.
    private ushort _lastCallbackId;
    private readonly Dictionary<ushort, CallbackHandler> _callbackHandlers = new Dictionary<ushort, CallbackHandler>();

    private UnityAudioClient() {
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.audioCallback, this, HandleAudioCallback);
    }

    /// <summary>
    /// Posts the event; with a handler, the engine's callbacks for it (those callbackFlag asks for)
    /// reach the handler. Returns the callback id, 0 when no handler was given.
    /// </summary>
    public ushort PostEvent(GenericEvent audioEvent, GameObjectType gameObject, AudioCallbackFlag callbackFlag, CallbackHandler handler) {
      ushort callbackId = 0;
      if (handler != null) {
        do {
          ++_lastCallbackId;
        } while (_lastCallbackId == 0 || _callbackHandlers.ContainsKey(_lastCallbackId));
        callbackId = _lastCallbackId;
        _callbackHandlers[callbackId] = handler;
      }
      AudioMessageUnion union = new AudioMessageUnion();
      union.postAudioEvent = new PostAudioEvent(audioEvent, gameObject, callbackFlag, callbackId);
      Send(union);
      return callbackId;
    }

    public void PostMusicState(Musicstate musicState, bool interrupt, uint minDurationInMilliSeconds) {
      AudioMessageUnion union = new AudioMessageUnion();
      union.postAudioMusicState = new PostAudioMusicState((GenericState)(uint)musicState, interrupt, minDurationInMilliSeconds);
      Send(union);
    }

    public void PostParameter(ParameterType parameter, float parameterValue, GameObjectType gameObject) {
      AudioMessageUnion union = new AudioMessageUnion();
      union.postAudioParameter = new PostAudioParameter(parameter, parameterValue, gameObject, 0, CurveType.Linear);
      Send(union);
    }

    public void UnregisterCallbackHandler(ushort playId) {
      _callbackHandlers.Remove(playId);
    }

    private void Send(AudioMessageUnion union) {
      ToEngineMessage msg = new ToEngineMessage();
      msg.audioMessageUnion = union;
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
    }

    /// <summary>
    /// A complete or error callback is the last one for its event, so its handler is dropped then.
    /// </summary>
    private void HandleAudioCallback(FromEngineMessage message) {
      AudioCallback callback = message.audioCallback;
      CallbackHandler handler;
      if (!_callbackHandlers.TryGetValue(callback.callbackId, out handler)) {
        return;
      }
      AudioCallbackInfo.Tag tag = callback.callbackInfo.GetTag();
      if (tag == AudioCallbackInfo.Tag.callbackComplete || tag == AudioCallbackInfo.Tag.callbackError) {
        _callbackHandlers.Remove(callback.callbackId);
      }
      handler(callback.callbackInfo);
    }
  }
}
