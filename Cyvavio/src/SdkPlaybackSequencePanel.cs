/*
 * Lets the user pick a playback sequence and a vehicle, and send run-once, load and looping-load
 * requests for them. On the first enable it asks for the sequence names, and each name that
 * arrives is appended to the sequence dropdown. Each playbackSeqLoaded reply becomes a
 * _PlaybackToken in a per-vehicle list. The slots show the list of the vehicle chosen in the
 * vehicle dropdown. SdkPlaybackSequenceSlot reads these lists and removes tokens from them
 * directly when it unloads a sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BaseStation;

/// <summary>
/// One loaded sequence as the panel tracks it: the vehicle it is loaded on, the token that later
/// run, stop and unload requests use for it, and the label shown in a slot.
/// </summary>
public class _PlaybackToken
{
  public string description;
  public byte vehicleId;
  public short token;
  public short iterations;
}

public class SdkPlaybackSequencePanel : SdkPanel
{
  [SerializeField]
  private Button _RunPlaybackSeqOnceButton;

  [SerializeField]
  private Button _LoadPlaybackSeqButton;

  [SerializeField]
  private Button _LoadLoopingPlaybackSeqButton;

  [SerializeField]
  private Dropdown _PlaybackSeqDropdown;

  [SerializeField]
  private SdkVehicleSelectionDropdown _VehicleDropdown;

  [SerializeField]
  private SdkPlaybackSequenceSlot[] _SequenceSlots;

  List<string> _AvailableSequenceList;

  /// <summary>
  /// One list per vehicle, indexed by vehicle id, so ids must be below MAX_NUM_VEHICLES. It is
  /// public because slots remove tokens from it.
  /// </summary>
  public List<_PlaybackToken>[] _TokenLists;

  private const int DEFAULT_NUM_ITERATIONS = 100;

  private const int MAX_NUM_VEHICLES = 4;

  private bool _InitializedUI = false;

  protected override void OnEnable()
  {
    // The base registers the message callbacks first, so the replies to the sequence-name request
    // sent in SetupUI are received.
    base.OnEnable();
    SetupUI();
  }

  private void SetupUI()
  {
    // Keeps later enables from adding the button listeners a second time.
    if (_InitializedUI)
      return;

    _InitializedUI = true;

    _AvailableSequenceList = new List<string>();
    _TokenLists = new List<_PlaybackToken>[MAX_NUM_VEHICLES];

    for (int i = 0; i < MAX_NUM_VEHICLES; i++)
    {
      _TokenLists[i] = new List<_PlaybackToken>();
    }

    RequestSequenceList();

    _RunPlaybackSeqOnceButton.onClick.AddListener (delegate
    {
      // The dropdown options are built from _AvailableSequenceList in the same order, so the
      // selected index picks the matching name.
      var selectedSeqIndex = _PlaybackSeqDropdown.value;
      SdkRunPlaybackSeqOnce message = new SdkRunPlaybackSeqOnce();
      message.sequenceName = _AvailableSequenceList[selectedSeqIndex].ToString();
      // The vehicle dropdown lists vehicles by id, so the option index is sent as the vehicle id.
      message.vehicleId = (byte)(_VehicleDropdown.Dropdown.value);

      SdkMessageContents msgContents = new SdkMessageContents();
      msgContents.runPlaybackSeqOnce = message;
      SdkMessage sdkMsg = new SdkMessage();
      sdkMsg.messageContents = msgContents;
      SendSDKMessage(sdkMsg);
    });

    _LoadPlaybackSeqButton.onClick.AddListener (delegate{
      var selectedSeqIndex = _PlaybackSeqDropdown.value;
      SdkLoadPlaybackSeq message = new SdkLoadPlaybackSeq();
      message.sequenceName = _AvailableSequenceList[selectedSeqIndex].ToString();
      message.vehicleId = (byte)(_VehicleDropdown.Dropdown.value);

      SdkMessageContents msgContents = new SdkMessageContents();
      msgContents.loadPlaybackSeq = message;
      SdkMessage sdkMsg = new SdkMessage();
      sdkMsg.messageContents = msgContents;
      SendSDKMessage(sdkMsg);
    });

    _LoadLoopingPlaybackSeqButton.onClick.AddListener (delegate{
      var selectedSeqIndex = _PlaybackSeqDropdown.value;
      SdkLoadLoopingPlaybackSeq message = new SdkLoadLoopingPlaybackSeq();
      message.sequenceName = _AvailableSequenceList[selectedSeqIndex].ToString();
      message.vehicleId = (byte)(_VehicleDropdown.Dropdown.value);
      // Looping loads always ask for 100 iterations.
      message.iterations = DEFAULT_NUM_ITERATIONS;

      SdkMessageContents msgContents = new SdkMessageContents();
      msgContents.loadLoopingPlaybackSeq = message;
      SdkMessage sdkMsg = new SdkMessage();
      sdkMsg.messageContents = msgContents;
      SendSDKMessage(sdkMsg);
    });

    _VehicleDropdown.Dropdown.onValueChanged.AddListener (delegate(int index) {
      // The slots are cleared before refilling, so any slot past the new vehicle's list shows as
      // empty.
      ClearLoadedSequences();
      UpdateLoadedSequences();
    });
  }

  protected override void ReceiveSdkMessageEvent(SdkMessageContents msgContents)
  {
    switch (msgContents.GetTag())
    {
      case SdkMessageContents.Tag.sequenceName:
        var seqName = msgContents.sequenceName.sequenceName;
        _AvailableSequenceList.Add(seqName);

        // The whole option list is rebuilt for each name, because the names arrive one message at
        // a time.
        _PlaybackSeqDropdown.ClearOptions();
        _PlaybackSeqDropdown.AddOptions(_AvailableSequenceList);
      break;
      case SdkMessageContents.Tag.playbackSeqLoaded:
        var seqLoaded = msgContents.playbackSeqLoaded;
        var newToken = new _PlaybackToken ()
        {
          description = "Seq: " + seqLoaded.sequenceName + " Loops: " + seqLoaded.iterations,
          vehicleId = seqLoaded.vehicleId,
          token = seqLoaded.sequenceToken,
          iterations = seqLoaded.iterations
        };

        // Duplicates are found by description, so the same sequence name with the same loop count
        // on the same vehicle counts as one. The new token is unloaded at once so that the vehicle
        // does not keep two.
        if (IsDuplicateToken(newToken))
        {
          ReturnToken(newToken);
        }
        else
        {

          // The token is stored under its own vehicle even when another vehicle is selected. The
          // redraw shows only the selected vehicle's list.
          _TokenLists[newToken.vehicleId].Add(newToken);

          ClearLoadedSequences();

          UpdateLoadedSequences();
        }
      break;
      default:
        break;
    }
  }

  /// <summary>
  /// Fills slots in list order; tokens beyond the number of slots are not shown.
  /// </summary>
  protected void UpdateLoadedSequences()
  {
    var i = 0;
    foreach(_PlaybackToken token in _TokenLists[_VehicleDropdown.Dropdown.value])
    {
      if (i >= _SequenceSlots.Length)
        break;
      _SequenceSlots[i].SetToken(token);
      i++;
    }
  }

  protected void ClearLoadedSequences()
  {
    foreach(SdkPlaybackSequenceSlot slot in _SequenceSlots)
    {
      slot.ClearToken();
    }
  }

  protected bool IsDuplicateToken(_PlaybackToken newToken)
  {
    // Only the new token's vehicle is checked, so the same description on a different vehicle is
    // not a duplicate.
    foreach (_PlaybackToken token in _TokenLists[newToken.vehicleId])
    {
      if (token.description == newToken.description)
        return true;
    }

    return false;
  }

  /// <summary>
  /// Asks for the given token to be unloaded from its vehicle. The local token lists are not
  /// changed here.
  /// </summary>
  private void ReturnToken (_PlaybackToken token) {
    SdkUnloadPlaybackSeq message = new SdkUnloadPlaybackSeq ();
    message.vehicleId = token.vehicleId;
    message.sequenceToken = token.token;

    SdkMessageContents msgContents = new SdkMessageContents ();
    msgContents.unloadPlaybackSeq = message;
    SdkMessage sdkMsg = new SdkMessage ();
    sdkMsg.messageContents = msgContents;
    SendSDKMessage (sdkMsg);
  }

  private void RequestSequenceList() {
    SdkDataRequest dataRequest = new SdkDataRequest ();
    // Sent once, from SetupUI.
    dataRequest.requestType = ESdkDataRequestType.SdkPlaybackSeqNameReq;

    SdkMessageContents msgContents = new SdkMessageContents();
    msgContents.dataRequest = dataRequest;
    SdkMessage sdkMsg = new SdkMessage();
    sdkMsg.messageContents = msgContents;
    SendSDKMessage(sdkMsg);
  }
}
