/*
 * A developer panel that lists recorded automation files in the app's persistent data folder and
 * lets the user record, replay or delete them. In verify mode it lists supported object types
 * instead, then the live objects of a chosen type, so one can be recorded as a verification step.
 * UpdateContainer is the single redraw path: it clears the container and rebuilds it from
 * _VerifyPressed and _ShowType. It runs on enable, on the dev toggle, on verify toggles, when
 * playback or recording ends, and after a delete. The record button's label and colour follow the
 * Automation singleton's start and done events. File cells use pointer down/up triggers rather
 * than a click, so hold time decides between playing and deleting.
 */
using Cyvavio.Core.UI.Automation;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Cyvavio.Core.UI.Navigation;
using System.IO;

public class OverDevPlayback : ViewController, IGlobalDevView {

  /// <summary>
  /// Set on pointer down over a file cell and read later by both play and delete, so each acts on
  /// the file pressed most recently.
  /// </summary>
  private string _CurrentPlaybackFileName = string.Empty;

  public NewGuyDev NewGuyDev {
    get;
    set;
  }

  [SerializeField]
  private Button _Cell;
  [SerializeField]
  private GameObject _ObjContainer;
  [SerializeField]
  private Button _RecordButton;
  [SerializeField]
  private GameObject _ModalPanel;
  [SerializeField]
  private GameObject _FileNameText;
  [SerializeField]
  private GameObject _NumPlayTimes;
  [SerializeField]
  private Button _VerifyButton;

  private RectTransform _ObjRect;
  private bool _VerifyPressed = false;
  private Type _ShowType = null;

  /// <summary>
  /// Seconds a file cell must be held before its release counts as a delete request rather than a
  /// play tap.
  /// </summary>
  private float durationThreshold = 1.0f;
  private Cyvavio.Core.UI.Navigation.AlertView _DeleteFileAlertview;
  private bool isPointerDown = false;
  private float timePressStarted;

  private const string DELETE_FILE_MESSAGE = "Are you sure you want to permanently delete this file?";
  private const string DELETE_FILE_TITLE = "Delete File";

  protected override void Awake() {
    base.Awake();

    DAS.Debug("OverDevPlayback", "Awake");
    _RecordButton.onClick.AddListener(() => { OnRecordButtonPressed(); });
    RegisterRecordButton();
    _VerifyButton.onClick.AddListener(() => { OnVerifyButtonPressed(); });
    _ObjRect = _ObjContainer.GetComponent<RectTransform>();
  }

  protected void Start() {
    // NewGuyDev must be assigned before Start runs, otherwise this line throws a
    // NullReferenceException.
    NewGuyDev.DevToggleButton.onClick.AddListener(UpdateContainer);
  }

  /// <summary>
  /// Each handler is removed before it is added, so running this more than once leaves the
  /// Automation events with a single subscription per handler.
  /// </summary>
  private void RegisterRecordButton() {
    Automation.Instance.onDonePlaying.RemoveListener(HandleDonePlaying);
    Automation.Instance.onStartPlaying.RemoveListener(HandleStartPlaying);
    Automation.Instance.onDoneRecording.RemoveListener(HandleDoneRecording);
    Automation.Instance.onStartRecording.RemoveListener(HandleStartRecording);
    Automation.Instance.onDonePlaying.AddListener(HandleDonePlaying);
    Automation.Instance.onStartPlaying.AddListener(HandleStartPlaying);
    Automation.Instance.onDoneRecording.AddListener(HandleDoneRecording);
    Automation.Instance.onStartRecording.AddListener(HandleStartRecording);
  }

  private void UpdateContainer() {
    // Every existing cell is destroyed before the redraw, so each branch below builds the list
    // from scratch.
    foreach (Transform child in _ObjContainer.transform) {
      Destroy(child.gameObject);
    }
    // Verify off shows playback files; verify on with no type chosen shows supported types; verify
    // on with a type chosen shows objects of that type.
    if (_VerifyPressed) {
      if (_ShowType != null) {
        DrawObjects(_ShowType);
      }
      else {
        DrawObjectTypes();
      }
    }
    else {
      DrawPlaybackFiles();
    }
  }

  private void DrawPlaybackFiles() {
    // Only .txt files directly in the persistent data folder are listed, the extension that
    // recordings get. Cells show the bare file name, which later code joins back onto the folder
    // path.
    string[] playbackFiles = Directory.GetFiles(Application.persistentDataPath, "*.txt");
    foreach (string playbackFilePath in playbackFiles) {
      AddPlaybackFile(Path.GetFileName(playbackFilePath));
    }
  }

  private void DrawObjectTypes() {
    foreach (Type stepType in Automation.Instance.SupportedObjectTypes()) {
      AddObjectType(stepType);
    }
  }

  private void DrawObjects(Type objType) {
    UnityEngine.Object[] objects = Automation.Instance.GetObjects(objType);
    foreach (UnityEngine.Object obj in objects) {
      AddObject(obj);
    }
  }

  protected override void OnEnable() {
    DAS.Debug("OverDevPlayback", "OnEnable");
    base.OnEnable();

    UpdateContainer();
  }

  /// <summary>
  /// Restores the record button's idle look and redraws, so a recording that just finished appears
  /// in the list.
  /// </summary>
  public void DefaultState() {
    _RecordButton.GetComponentInChildren<Text>().text = "Record";
    _RecordButton.image.color = Color.white;
    UpdateContainer();
  }

  public void HandleStartPlaying() {
    _RecordButton.GetComponentInChildren<Text>().text = "Stop";
    _RecordButton.image.color = Color.red;
  }

  public void HandleDonePlaying() {
    DefaultState();
  }

  public void HandleStartRecording() {
    _RecordButton.GetComponentInChildren<Text>().text = "Stop";
    _RecordButton.image.color = Color.red;

  }

  public void HandleDoneRecording() {
    DefaultState();
  }

  private Button createButton(string text) {
    // Each cell is a copy of the _Cell template, parented under the container with the container's
    // scale. The layout is marked for rebuild so the container resizes to fit the new child.
    Button cellElement = GameObject.Instantiate<Button>(_Cell);
    if (null != cellElement) {
      DAS.Debug("OverDevPlayback", "Added cell: " + cellElement);
      cellElement.transform.SetParent(_ObjContainer.transform);
      cellElement.transform.localScale = _ObjContainer.transform.localScale;
      cellElement.GetComponentInChildren<Text>().text = text;
      LayoutRebuilder.MarkLayoutForRebuild(_ObjRect);
    }
    return cellElement;
  }

  public void HandleFileCellTapped() {
    // The play count defaults to 1 when the field is empty; "3" plays the file three times. Text
    // that is not a whole non-negative number makes Convert.ToUInt32 throw.
    uint loops = 1;
    if (_NumPlayTimes.GetComponentInChildren<Text>().text != string.Empty) {
      loops = Convert.ToUInt32(_NumPlayTimes.GetComponentInChildren<Text>().text);
    }
    string path = Application.persistentDataPath + "/" + _CurrentPlaybackFileName;
    Automation.Instance.PlayFile(path, loops);
  }

  private void AddPlaybackFile(string fileName) {
    Button playbackButton = createButton(fileName);
    // No onClick listener is added here; OnPointerDown and OnPointerUp decide between play and
    // delete based on how long the cell is held.
    AddEventListener(playbackButton, EventTriggerType.PointerUp, OnPointerUp);
    AddEventListener(playbackButton, EventTriggerType.PointerDown, OnPointerDown);
  }

  public void HandleObjTypeCellTapped(Button cellElement, Type stepType) {
    _ShowType = stepType;
    UpdateContainer();
  }

  private void AddObjectType(Type stepType) {
    Button cellElement = createButton(stepType.ToString());
    // The lambda captures this cell's type, so tapping the cell switches the list to objects of
    // that type.
    cellElement.onClick.AddListener(() => { this.HandleObjTypeCellTapped(cellElement, stepType); });
  }

  public void HandleObjCellTapped(Button cellElement, UnityEngine.Object obj) {
    DAS.Info("OverDevPlayback", "Tapped object: " + cellElement.GetComponentInChildren<Text>().text);
    // The tapped object is recorded as a verification step, interpreted through the currently
    // shown type.
    Automation.Instance.RecordVerifyObject(obj, _ShowType);
  }

  private void AddObject(UnityEngine.Object obj) {
    Button cellElement = createButton(Automation.Instance.ShortString(obj, _ShowType));
    cellElement.onClick.AddListener(() => { this.HandleObjCellTapped(cellElement, obj); });
  }

  public void OnRecordButtonPressed() {
    // One button serves both actions: when Automation is idle it starts recording, otherwise it
    // stops whatever is running, playback or recording.
    if (Automation.Instance.IsIdle) {
      DAS.Debug("OverDevPlayback", "Recording");
      string filename = _FileNameText.GetComponentInChildren<Text>().text;
      // The default name "Playback" gets a yyyyMMddHHmmss timestamp suffix so repeated default
      // recordings get distinct names; any other name is used as typed.
      if (filename == "Playback") {
        filename = filename + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
      }

      Automation.Instance.RecordFile(Application.persistentDataPath + "/" + filename + ".txt");
    }
    else {
      DAS.Debug("OverDevPlayback", "Stopping");
      Automation.Instance.Stop();
    }
  }

  public void OnVerifyButtonPressed() {
    // Every toggle clears the chosen type, so entering verify mode always starts at the type list.
    _VerifyPressed = !_VerifyPressed;
    _ShowType = null;
    UpdateContainer();
  }

  public void AddEventListener(Button button, EventTriggerType type, Action<Button> action) {
    // Each call adds a new EventTrigger component to the button; the callback ignores the event
    // data and passes the button itself.
    var trigger = button.gameObject.AddComponent<EventTrigger>();
    EventTrigger.Entry entry = new EventTrigger.Entry();
    entry.eventID = type;
    entry.callback.AddListener((e) => action(button));
    trigger.triggers.Add(entry);
  }

  public void OnPointerUp(Button data) {
    // Acts only if the press began on a file cell. With the 1.0 s threshold, releasing after 1.4 s
    // asks to delete and releasing after 0.3 s plays. The flag is cleared on every release.
    if (isPointerDown) {
      float timeHeld = Time.time - timePressStarted;
      if (timeHeld > durationThreshold) {
        // delete the playback file
        ShowAlertDeletePlayback();
      }
      else {
        HandleFileCellTapped();
      }
    }
    isPointerDown = false;
  }

  public bool isPlayBackCell(Button button) {
    bool ret = false;

    // A cell counts as a playback cell only when its label names an existing file in the
    // persistent data folder; type and object cells normally fail this check.
    Text buttonText = button.GetComponentInChildren<Text>();
    if (buttonText != null) {
      string playbackFileName = buttonText.text;
      string path = Application.persistentDataPath + "/" + playbackFileName;
      if (File.Exists(path)) {
        ret = true;
      }
    }

    return ret;
  }

  public void OnPointerDown(Button button) {
    if (isPlayBackCell(button)) {
      _CurrentPlaybackFileName = button.GetComponentInChildren<Text>().text;      
      isPointerDown = true;
      timePressStarted = Time.time;
    }
  }

  private void HandleDeleteFile() {
    string path = Application.persistentDataPath + "/" + _CurrentPlaybackFileName;
    // The file is deleted and the list redrawn only if the file still exists.
    if (File.Exists(path)) {
      File.Delete(path);
      UpdateContainer();
    }
  }

  public void ShowAlertDeletePlayback() {
    var alertDescription = new AlertDescription();
    alertDescription.Message = DELETE_FILE_MESSAGE;
    alertDescription.Title = DELETE_FILE_TITLE;
    alertDescription.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
    // HandleDeleteFile runs only when OK is chosen. The OK and Cancel labels are changed to Yes
    // and No after the alert is shown.
    Cyvavio.Core.UI.Navigation.AlertView alertView = GameManager.NavigationController.ShowAlert(alertDescription, 
      (aview, result) => {
        if (result == AlertButtonFlag.OK) {
          HandleDeleteFile();
        }        
      });

    alertView.SetOKText("Yes");
    alertView.SetCancelText("No");
  }
}
