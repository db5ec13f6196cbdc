/*
 * One display slot for a loaded playback sequence, placed as a direct child of
 * SdkPlaybackSequencePanel. The panel fills it with SetToken and empties it with ClearToken. Its
 * play, stop and unload buttons send requests for the token and vehicle it holds. Unload also
 * removes the token from the panel's per-vehicle list. When the slot holds no token, the buttons
 * do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using Cyvavio;
using BaseStation;


public class SdkPlaybackSequenceSlot : MonoBehaviour
{
  public InputField _Field;
  private _PlaybackToken _Token;
  private SdkPlaybackSequencePanel _ParentPanel;

  [SerializeField]
  Button _PlaySeqButton;

  [SerializeField]
  Button _StopSeqButton;

  [SerializeField]
  Button _UnloadSeqButton;

  private bool _InitializedUI = false;

  private SdkPlaybackSequenceSlot()
  {
  }

  private void OnEnable()
  {
    // The parent panel and the field are looked up on every enable, but the button listeners are
    // added only once.
    _ParentPanel = transform.parent.GetComponent<SdkPlaybackSequencePanel>();
    _Field = transform.GetComponent<InputField>();

    if (_InitializedUI)
      return;

    _InitializedUI = true;

    _PlaySeqButton.onClick.AddListener(delegate
      {
        // An empty slot ignores the click.
        if (_Token == null)
          return;

        var message = new SdkRunPlaybackSeq();
        message.vehicleId = _Token.vehicleId;
        message.sequenceToken = _Token.token;

        SdkMessageContents msgContents = new SdkMessageContents();
        msgContents.runPlaybackSeq = message;
        SdkMessage sdkMsg = new SdkMessage();
        sdkMsg.messageContents = msgContents;
        SendSDKMessage(sdkMsg);
      });

    _StopSeqButton.onClick.AddListener(delegate
      {
        if (_Token == null)
          return;

        var message = new SdkStopPlaybackSeq();
        message.vehicleId = _Token.vehicleId;
        message.sequenceToken = _Token.token;

        SdkMessageContents msgContents = new SdkMessageContents();
        msgContents.stopPlaybackSeq = message;
        SdkMessage sdkMsg = new SdkMessage();
        sdkMsg.messageContents = msgContents;
        SendSDKMessage(sdkMsg);
      });

    _UnloadSeqButton.onClick.AddListener(delegate
      {
        if (_Token == null)
          return;

        // The unload request and the list removal both read _Token, so they must run before
        // ClearToken sets it to null.
        ReturnToken(_Token);
        _ParentPanel._TokenLists[_Token.vehicleId].Remove(_Token);
        ClearToken();
      });
  }

  private void ReturnToken(_PlaybackToken token)
  {
    var message = new SdkUnloadPlaybackSeq();
    message.vehicleId = token.vehicleId;
    message.sequenceToken = token.token;

    SdkMessageContents msgContents = new SdkMessageContents();
    msgContents.unloadPlaybackSeq = message;
    SdkMessage sdkMsg = new SdkMessage();
    sdkMsg.messageContents = msgContents;
    SendSDKMessage(sdkMsg);
  }

  /// <summary>
  /// Wraps the SDK message in a base-station message, the same way SdkPanel.SendSDKMessage does.
  /// </summary>
  protected static void SendSDKMessage(SdkMessage sdkMsg)
  {
    BsMessageContents msgContents = new BsMessageContents();
    msgContents.sdkMessage = sdkMsg;
    ApplicationServices.GameService.SendBsMessage(msgContents);
  }

  public void SetToken(_PlaybackToken token)
  {
    _Token = token;
    _Field.text = token.description;
  }

  public void ClearToken()
  {
    _Token = null;
    // The placeholder text marks an empty slot, but IsEmpty checks the token, not this text.
    _Field.text = "Empty Sequence Slot...";
  }

  public bool IsEmpty()
  {
    return (_Token == null);
  }
}
