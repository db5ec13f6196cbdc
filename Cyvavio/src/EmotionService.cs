/*
 * Sends voice and emotion events for commanders, vehicles, the public address and the caster to
 * the engine, and runs an optional callback when the engine reports that an event has finished.
 * Each Post method logs an analytics event and queues a ToEngineMessage on the shared
 * ExternalInterfaceMessageDispatcher. When a callback is given, it is stored under a byte id that
 * travels in the message. Initialize must be called so that emotionServiceCompleteResponse
 * messages reach this service; the id in each response selects the callback to run. Stored
 * callbacks stay in the map after they run until RemoveEmotionEventCallback removes them.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.EmotionService;

public class EmotionService : Cyvavio.IService
{
  public EmotionService()
  {

  }

  public void Initialize()
  {
    // Subscribes with this as the owner, so UnsubscribeAll(this) on the dispatcher removes it. A
    // second Initialize adds a duplicate subscription, which the dispatcher logs but still keeps.
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.emotionServiceCompleteResponse,
                                                            this,
                                                            HandleEmotionServiceCompleteResponse);
  }

  private void HandleEmotionServiceCompleteResponse(FromEngineMessage message)
  {
    var response = message.emotionServiceCompleteResponse;
    // A response whose id is not in the map, including 0, is only logged.
    _PerformEmotionCallback(response.callbackId);
  }

  /// <summary>
  /// Id 0 means no callback. The generator skips 0, so stored callbacks use ids 1 to 255.
  /// </summary>
  public const byte kInvalidCallbackId = 0;
  private byte _CurrentCallbackId;
  private Dictionary<byte, System.Action> _CallbackMap = new Dictionary<byte, System.Action>();

  private byte _GetNextCallbackId()
  {
    // Byte arithmetic wraps, so after 255 the counter reaches 0 and is bumped to 1. Ids are reused
    // after every 255 stores.
    ++_CurrentCallbackId;
    if (_CurrentCallbackId == kInvalidCallbackId)
    {
      ++_CurrentCallbackId;
    }
    return _CurrentCallbackId;
  }

  private void _RemoveEmotionCallback(byte callbackId)
  {
    if (_CallbackMap.ContainsKey(callbackId))
    {
      _CallbackMap.Remove(callbackId);
    }
  }

  private byte _StoreEmotionCallback(System.Action callback)
  {
    var callbackId = _GetNextCallbackId();
    DAS.Debug("EmotionService._StoreEmotionCallback", "" + callbackId);

    // If a reused id still holds a callback, the old one is kept and the new callback is not
    // stored, yet the id is still returned.
    if (!_CallbackMap.ContainsKey(callbackId))
    {
      _CallbackMap.Add(callbackId, callback);
    }
    else
    {
      DAS.Error("EmotionService._StoreEmotionCallback.Error", "CallbackMap Already contains callbackId: " + callbackId);
    }
    return callbackId;
  }

  private void _PerformEmotionCallback(byte callbackId)
  {
    System.Action emotionCallback = null;
    if (_CallbackMap.TryGetValue(callbackId, out emotionCallback))
    {
      DAS.Debug("EmotionService._PerformEmotionCallback", "Callback: " + callbackId);
      // The callback is not removed after it runs, so a later response with the same id runs it
      // again.
      if (emotionCallback != null)
      {
        emotionCallback();
      }
    }
    else
    {
      DAS.Info("EmotionService._PerformEmotionCallback",
                       "CallbackMap Does NOT contain callbackId: " + callbackId);
    }
  }

  public byte PostCommanderEmotionEvent(ushort commanderId,
                                        CommanderEmotionEvent emotionEvent,
                                        bool interruptConversation = false,
                                        EmotionSituation[] situationList = null,
                                        System.Action callback = null)
  {
    DAS.Event("vo.commander", string.Format("{0}", commanderId), new Dictionary<string, string>() {
        {"$data", string.Format("{0}", emotionEvent)}
      });
    Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage message = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
    // Without a callback, the message carries 0 and 0 is returned, so there is nothing to remove
    // later.
    byte transactionId = kInvalidCallbackId;
    if (callback != null)
    {
      transactionId = _StoreEmotionCallback(callback);
    }
    message.commanderEmotion = new CommanderEmotion(emotionEvent, commanderId, interruptConversation, situationList, transactionId);
    // SendMessage only queues the message; the dispatcher sends the whole batch on its next
    // Update.
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    return transactionId;
  }

  public byte PostVehicleEmotionEvent(ushort vehicleTypeId,
                                      VehicleEmotionEvent emotionEvent,
                                      bool interruptConversation = false,
                                      EmotionSituation[] situationList = null,
                                      System.Action callback = null)
  {
    DAS.Event("vo.vehicle", string.Format("{0}", vehicleTypeId), new Dictionary<string, string>() {
        {"$data", string.Format("{0}", emotionEvent)}
      });
    Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage message = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
    byte transactionId = kInvalidCallbackId;
    if (callback != null)
    {
      transactionId = _StoreEmotionCallback(callback);
    }
    message.vehicleEmotion = new VehicleEmotion(emotionEvent, vehicleTypeId, interruptConversation, situationList, transactionId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    return transactionId;
  }

  public byte PostPublicAddressEmotionEvent(PublicAddressEmotionEvent emotionEvent,
                                            bool interruptConversation = false,
                                            EmotionSituation[] situationList = null,
                                            System.Action callback = null)
  {
    DAS.Event("vo.pa", string.Format("{0}", emotionEvent), null);
    Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage message = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
    byte transactionId = kInvalidCallbackId;
    if (callback != null)
    {
      transactionId = _StoreEmotionCallback(callback);
    }
    message.publicAddressEmotion = new PublicAddressEmotion(emotionEvent, interruptConversation, situationList, transactionId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    return transactionId;
  }

  public byte PostCasterEmotionEvent(CasterEmotionEvent emotionEvent,
                                     bool interruptConversation = false,
                                     EmotionSituation[] situationList = null,
                                     System.Action callback = null)
  {
    DAS.Event("vo.caster", string.Format("{0}", emotionEvent), null);
    Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage message = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
    byte transactionId = kInvalidCallbackId;
    if (callback != null)
    {
      transactionId = _StoreEmotionCallback(callback);
    }
    message.casterEmotion = new CasterEmotion(emotionEvent, interruptConversation, situationList, transactionId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    return transactionId;
  }

  /// <summary>
  /// Callers pass the id that a Post method returned. An id that is not stored is ignored.
  /// </summary>
  public void RemoveEmotionEventCallback(byte callbackId)
  {
    _RemoveEmotionCallback(callbackId);
  }

  /// <summary>
  /// Builds a SilenceCharacter message from the type and the id, using id 0 when none is given. No
  /// callback is involved.
  /// </summary>
  public void PostSilenceCharacterEvent(CharacterEmotionType characterType, ushort characterId = 0)
  {
    Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage message = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
    message.silenceCharacter = new SilenceCharacter(characterType, characterId);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  public void PostSilenceEverythingEvent()
  {
    Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage message = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
    message.silenceEverything = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  private Dictionary<string, CasterEmotionEvent> _OverlayEventStringMap;

  /// <summary>
  /// Looks up a CasterEmotionEvent by its exact member name, case included. The name map is filled
  /// from all enum values on the first call and reused afterwards.
  /// </summary>
  public CasterEmotionEvent GetOverlayEmotionEvent(string eventString)
  {
    if (_OverlayEventStringMap == null)
    {
      _OverlayEventStringMap = new Dictionary<string, CasterEmotionEvent>();
      foreach (CasterEmotionEvent builtInEvent in System.Enum.GetValues(typeof(CasterEmotionEvent)))
      {
        _OverlayEventStringMap.Add(builtInEvent.ToString(), builtInEvent);
      }
    }
    var returnEvent = CasterEmotionEvent.InvalidEvent;
    _OverlayEventStringMap.TryGetValue(eventString, out returnEvent);
    return returnEvent;
  }
}
