/*
 * Lets the user pick a script type, fill in its settings and create, run, stop or delete scripts
 * through SDK messages. Script types come from the public properties of SdkScriptConfig by
 * reflection. Picking one in the dropdown builds one editor row per setting. Create gathers the
 * row values into a new config under a fresh token, adds a list entry and sends the request.
 * Picking a list entry sets the dropdown without the reset path and reloads the rows from that
 * entry. Replies arrive as script notifications keyed by token; they update the entry, the token
 * map and a capped message log.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using static Cyvavio.ApplicationServices;

public class SdkVehicleScriptPanel : SdkPanel {
  [SerializeField] private Dropdown _ScriptListDropdown;
  [SerializeField] private Button _CreateScriptButton;
  [SerializeField] private Button _RunScriptButton;
  [SerializeField] private Button _StopScriptButton;
  [SerializeField] private Button _DeleteScriptButton;
  [SerializeField] private Transform _ScriptListViewTransform;
  [SerializeField] private Transform _ScriptConfigListViewTransform;
  [SerializeField] private Transform _MessageListViewTransform;
  [SerializeField] private GameObject _VehicleElementPrefab;
  [SerializeField] private GameObject _GenericElementPrefab;
  [SerializeField] private GameObject _ScriptElementPrefab;
  [SerializeField] private GameObject _NotificationElementPrefab;

  /// <summary>
  /// The first two lists run in parallel: index 0 is a placeholder name paired with a null
  /// property, so a dropdown index maps straight to a script config property.
  /// </summary>
  private List<string> _AvailableScriptNames;
  private List<PropertyInfo> _AvailableScriptProperties;
  private List<SdkScriptConfigVehicleElement> _VehicleElements;
  private List<GameObject> _VehicleElementGOs;
  private List<SdkScriptConfigGenericElement> _GenericElements;
  private List<GameObject> _GenericElementGOs;

  private BaseStation.WorldVehicleData[] _VehicleData;
  /// <summary>
  /// Maps each created script's token to its list entry so that notifications can find it.
  /// </summary>
  private Dictionary<ushort, SdkActiveScriptElement> _SdkScriptElements;
  /// <summary>
  /// The list entry the user selected; Run, Stop and Delete act only on it, and it is null when
  /// nothing is selected.
  /// </summary>
  private SdkActiveScriptElement _ActiveScriptElement;

  private Queue<GameObject> _NotificationElementGOs;
  private int _MaxNotifications = 10;

  public const ushort INVALID_SCRIPT_TOKEN = 0;
  public const int INVALID_SCRIPT_SELECTION = 0;

  /// <summary>
  /// Starts at 1 because 0 is INVALID_SCRIPT_TOKEN.
  /// </summary>
  private ushort _currentTokenID = 1;

  public const bool WORLD_POSITION_STAYS = true;

  public const bool MAINTAIN_LOCAL_SCALE = false;

  private bool _InitializedUI;
  /// <summary>
  /// True only while SetSelectedScriptFromScriptList sets the dropdown, so that the dropdown
  /// handler does not clear the selection it is about to make.
  /// </summary>
  private bool _ScriptDropDownSetFromScript;

#region Lifecycle
  protected override void OnEnable() {
    base.OnEnable();

    // Without this guard, disabling and re-enabling the panel would add the listeners again and
    // throw away the created scripts.
    if (_InitializedUI == false) {
      _AvailableScriptNames = new List<string>();
      _AvailableScriptProperties = new List<PropertyInfo>();
      _VehicleElements = new List<SdkScriptConfigVehicleElement>();
      _VehicleElementGOs = new List<GameObject>();
      _GenericElements = new List<SdkScriptConfigGenericElement>();
      _GenericElementGOs = new List<GameObject>();
      _SdkScriptElements = new Dictionary<ushort, SdkActiveScriptElement>();
      _NotificationElementGOs = new Queue<GameObject>();

      _AvailableScriptNames.Add("Select A Vehicle Script");
      _AvailableScriptProperties.Add(null);
      foreach (PropertyInfo property in typeof(BaseStation.SdkScriptConfig).GetProperties()) {
        // Size is skipped here and in SetUpConfigurationPanel, so it never becomes a selectable
        // script or a config row.
        if (property.Name != "Size") {
          _AvailableScriptProperties.Add(property);
          _AvailableScriptNames.Add(property.Name);
        }
      }

      UpdateScriptList();
      // The reply arrives in ReceiveBsMessageEvent and fills _VehicleData, which vehicle rows need
      // when the configuration panel is built.
      RequestVehicleList();

      _ScriptListDropdown.onValueChanged.AddListener(OnScriptDropDownValueChanged);
      _CreateScriptButton.onClick.AddListener(CreateScriptFromConfig);
      _RunScriptButton.onClick.AddListener(RunSelectedScript);
      _StopScriptButton.onClick.AddListener(StopSelectedScript);
      _DeleteScriptButton.onClick.AddListener(DeleteSelectedScript);

      _InitializedUI = true;
    }
  }

  private void SetScriptActionButtonsInteractable(bool i_interactable) {
    _RunScriptButton.interactable = i_interactable;
    _StopScriptButton.interactable = i_interactable;
    _DeleteScriptButton.interactable = i_interactable;
  }
#endregion

#region BaseStation Messaging
  protected override void ReceiveBsMessageEvent(BaseStation.BsMessageContents msgContents) {
    if (msgContents.GetTag() == BaseStation.BsMessageContents.Tag.worldMessage) {
      BaseStation.WorldMessage messageContents = msgContents.worldMessage;
      switch (messageContents.messageContents.GetTag()) {
        case BaseStation.WorldMessageContents.Tag.worldVehicleParams:
          // Only the vehicle parameter reply is used; it replaces the whole vehicle array that
          // later vehicle rows are built from.
          _VehicleData = messageContents.messageContents.worldVehicleParams.worldVehicleData;
          break;

        default:
          break;
      }
    }
  }
#endregion

#region Sdk Messaging
  protected override void ReceiveSdkMessageEvent(BaseStation.SdkMessageContents messageContents) {
    switch (messageContents.GetTag()) {
      case BaseStation.SdkMessageContents.Tag.notification:
        BaseStation.SdkNotification notification = messageContents.notification;
        switch (notification.GetTag()) {
          case BaseStation.SdkNotification.Tag.scriptNotification:
            HandleNotification(notification);
            break;
          default:
            break;
        }
        break;
      default:
        break;
    }
  }
#endregion

#region Requests/Update
  private void RequestVehicleList() {
    BaseStation.WorldDataRequest request = new BaseStation.WorldDataRequest();
    request.requestType = BaseStation.EWorldDataRequestType.VehicleParameterRequest;
    BaseStation.WorldMessage msg = new BaseStation.WorldMessage();
    msg.messageContents.dataRequest = request;
    BaseStation.BsMessageContents contents = new BaseStation.BsMessageContents();
    contents.worldMessage = msg;
    GameService.SendBsMessage(contents);
  }
#endregion

#region Script Actions

  /// <summary>
  /// Index 0 is the placeholder, so nothing is created until a real script type is chosen.
  /// </summary>
  private void CreateScriptFromConfig() {
    int scriptIndex = _ScriptListDropdown.value;
    if (scriptIndex == INVALID_SCRIPT_SELECTION) {
      return;
    }
    string scriptName = _AvailableScriptNames[scriptIndex];

    // The config is built from the current rows before the list entry is made, so the entry's
    // token and config match the message that is sent.
    BaseStation.SdkCreateScript createScriptMessage = GenerateScriptConfig(scriptIndex);

    {
      GameObject scriptElementGO = Instantiate(_ScriptElementPrefab);
      scriptElementGO.transform.SetParent(_ScriptListViewTransform, SdkScriptConfigVehicleElement.MAINTAIN_LOCAL_SCALE);
      SdkActiveScriptElement activeScriptElement = scriptElementGO.GetComponent<SdkActiveScriptElement>();
      // Only the vehicle lists are copied onto the entry itself; generic values reach it through
      // the config assigned below.
      foreach (SdkScriptConfigVehicleElement configVehicleElement in _VehicleElements) {
        configVehicleElement.SetActiveElementFromValue(activeScriptElement);
      }

      activeScriptElement.SetToggleGroup(_ScriptListViewTransform.GetComponent<ToggleGroup>());
      activeScriptElement.ScriptName = scriptName;
      activeScriptElement.Token = createScriptMessage.scriptToken;
      activeScriptElement.ScriptIndex = scriptIndex;
      activeScriptElement.config = createScriptMessage.scriptConfig;

      activeScriptElement.OnSelected += SetSelectedScriptFromScriptList;

      // The entry is registered before the message is sent, so a notification for this token can
      // find it; a repeated token makes Add throw.
      _SdkScriptElements.Add(activeScriptElement.Token, activeScriptElement);
    }

    BaseStation.SdkMessageContents msg = new BaseStation.SdkMessageContents();
    msg.createScript = createScriptMessage;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msg;
    SendSDKMessage(message);
  }

  /// <summary>
  /// These actions only send requests; any change to the entry or the selection comes back later as
  /// a notification.
  /// </summary>
  private void RunSelectedScript() {
    if (_ActiveScriptElement == null) {
      return;
    }

    BaseStation.SdkRunScript runScriptMessage = new BaseStation.SdkRunScript();
    runScriptMessage.scriptToken = _ActiveScriptElement.Token;

    BaseStation.SdkMessageContents msg = new BaseStation.SdkMessageContents();
    msg.runScript = runScriptMessage;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msg;
    SendSDKMessage(message);
  }

  private void StopSelectedScript() {
    if (_ActiveScriptElement == null) {
      return;
    }

    BaseStation.SdkStopScript stopScriptMessage = new BaseStation.SdkStopScript();
    stopScriptMessage.scriptToken = _ActiveScriptElement.Token;

    BaseStation.SdkMessageContents msg = new BaseStation.SdkMessageContents();
    msg.stopScript = stopScriptMessage;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msg;

    SendSDKMessage(message);
  }

  private void DeleteSelectedScript() {
    if (_ActiveScriptElement == null) {
      return;
    }

    BaseStation.SdkDeleteScript deleteScriptMessage = new BaseStation.SdkDeleteScript();
    deleteScriptMessage.scriptToken = _ActiveScriptElement.Token;

    BaseStation.SdkMessageContents msg = new BaseStation.SdkMessageContents();
    msg.deleteScript = deleteScriptMessage;
    BaseStation.SdkMessage message = new BaseStation.SdkMessage();
    message.messageContents = msg;

    SendSDKMessage(message);
  }
#endregion

#region Message Handling

  private void HandleNotification(BaseStation.SdkNotification sdkNotification) {
    BaseStation.SdkScriptNotification scriptNotification = sdkNotification.scriptNotification;

    // Deliver the specific notification to the script element.
    _SdkScriptElements[scriptNotification.scriptToken].HandleScriptNotification(scriptNotification);

    // Create a new notification message box and queue it up
    GameObject notificationText = Instantiate(_NotificationElementPrefab);
    notificationText.transform.SetParent(_MessageListViewTransform, SdkScriptConfigVehicleElement.MAINTAIN_LOCAL_SCALE);
    _NotificationElementGOs.Enqueue(notificationText);
    // With a cap of 10, the 11th message destroys the oldest one, so the log keeps the 10 newest.
    if (_NotificationElementGOs.Count > _MaxNotifications) {
      Destroy(_NotificationElementGOs.Dequeue());
    }

    // Set the text of the notification to the string contents and color code it
    Text textComponent = notificationText.GetComponentInChildren<Text>();
    textComponent.text = scriptNotification.notification;
    switch (scriptNotification.notificationType) {
      case BaseStation.EScriptNotificationType.Running:
        textComponent.color = Color.green;
        break;

      case BaseStation.EScriptNotificationType.Created:
      case BaseStation.EScriptNotificationType.Completed:
        textComponent.color = Color.white;
        break;

      case BaseStation.EScriptNotificationType.Stopped:
        textComponent.color = Color.yellow;
        break;

      case BaseStation.EScriptNotificationType.Deleted:
        // If the deleted script is the selected one, the selection is cleared so Run, Stop and
        // Delete cannot send its token again.
        if (_ActiveScriptElement != null && scriptNotification.scriptToken == _ActiveScriptElement.Token) {
          _ActiveScriptElement = null;
          SetScriptActionButtonsInteractable(false);
        }
        _SdkScriptElements.Remove(scriptNotification.scriptToken);
        textComponent.color = Color.yellow;
        break;

      case BaseStation.EScriptNotificationType.CreationError:
        // A failed creation drops the token from the map; the entry object itself is not destroyed
        // here.
        _SdkScriptElements.Remove(scriptNotification.scriptToken);
        textComponent.color = Color.red;
        break;

      case BaseStation.EScriptNotificationType.RunError:
      case BaseStation.EScriptNotificationType.StopError:
      case BaseStation.EScriptNotificationType.DeletionError:
        textComponent.color = Color.red;
        break;
    }
  }
#endregion

#region UI Methods
  private void UpdateScriptList() {
    _ScriptListDropdown.ClearOptions();
    _ScriptListDropdown.AddOptions(_AvailableScriptNames);
  }

  /// <summary>
  /// Both the destroyed GameObjects and the component lists are cleared, so GenerateScriptConfig
  /// never reads rows that are gone.
  /// </summary>
  private void ClearConfigElements() {
    foreach (GameObject go in _GenericElementGOs) {
      Destroy(go);
    }
    _GenericElementGOs.Clear();
    _GenericElements.Clear();

    foreach (GameObject element in _VehicleElementGOs) {
      Destroy(element);
    }
    _VehicleElementGOs.Clear();
    _VehicleElements.Clear();
  }

  private void OnScriptDropDownValueChanged(int scriptIndex) {
    // A user change clears the active entry first, so the rebuilt panel starts empty instead of
    // loading that script's values. Index 0 just clears the panel.
    if (!_ScriptDropDownSetFromScript) {
      if (_ActiveScriptElement != null) {
        _ActiveScriptElement.SetSelected(false);
        _ActiveScriptElement = null;
        SetScriptActionButtonsInteractable(false);
      }

      SetUpConfigurationPanel(scriptIndex);
    }
  }

  private void SetSelectedScriptFromScriptList(SdkActiveScriptElement element) {

    _ScriptDropDownSetFromScript = true;
    // Setting Dropdown.value runs onValueChanged when the value differs; the flag makes that
    // handler do nothing.
    _ScriptListDropdown.value = element.ScriptIndex;
    _ScriptDropDownSetFromScript = false;

    // This is assigned before the panel is rebuilt so that the new rows load their values from
    // this entry.
    _ActiveScriptElement = element;
    SetUpConfigurationPanel(element.ScriptIndex);
    SetScriptActionButtonsInteractable(true);
  }

  private void SetUpConfigurationPanel(int scriptIndex) {
    ClearConfigElements();

    if (scriptIndex != INVALID_SCRIPT_SELECTION) {
      PropertyInfo scriptPropertyInfo = _AvailableScriptProperties[scriptIndex];
      PropertyInfo[] propertyInfos = scriptPropertyInfo.PropertyType.GetProperties();
      foreach (PropertyInfo property in propertyInfos) {
        if (property.Name != "Size") {
          // Properties of the two vehicle-list types get vehicle rows and every other property
          // gets a generic row. For example, a script with a controlled-vehicles property and one
          // other setting gets one vehicle row and one generic row.
          if (property.PropertyType == typeof(BaseStation.SdkControlledVehicles) || property.PropertyType == typeof(BaseStation.SdkInvolvedVehicles)) {
            GameObject vehicleElementGO = Instantiate(_VehicleElementPrefab);
            vehicleElementGO.transform.SetParent(_ScriptConfigListViewTransform, SdkScriptConfigVehicleElement.MAINTAIN_LOCAL_SCALE);
            _VehicleElementGOs.Add(vehicleElementGO);
            SdkScriptConfigVehicleElement element = vehicleElementGO.GetComponent<SdkScriptConfigVehicleElement>();
            // The SetUp result is not checked here, because only properties of the two accepted
            // types reach this call.
            element.SetUp(scriptPropertyInfo, property, _VehicleData);
            if (_ActiveScriptElement != null) {
              // Vehicle rows load from the entry's vehicle lists, while generic rows below load
              // from its stored config.
              element.SetValueFromActiveElement(_ActiveScriptElement);
            }
            _VehicleElements.Add(element);
          } else {
            GameObject genericElementGO = Instantiate(_GenericElementPrefab);
            genericElementGO.transform.SetParent(_ScriptConfigListViewTransform, SdkScriptConfigVehicleElement.MAINTAIN_LOCAL_SCALE);
            SdkScriptConfigGenericElement element = genericElementGO.GetComponent<SdkScriptConfigGenericElement>();

            if (element.SetType(scriptPropertyInfo, property) == true) {

              if (_ActiveScriptElement != null) {
                element.SetValueFromConfig(_ActiveScriptElement.config);
              }

              _GenericElements.Add(element);
              _GenericElementGOs.Add(genericElementGO);
            } else {
              // A type the generic row cannot edit is dropped and logged, so that setting is left
              // at its default in the created config.
              Destroy(genericElementGO);
              DAS.Debug("SdkVehicleScriptPanel", "Config element creation failed! Ensure that SdkScriptConfigGenericElement implements type: " + property.Name);
            }
          }
        }
      }
    }
  }


  private BaseStation.SdkCreateScript GenerateScriptConfig(int scriptIndex) {
    BaseStation.SdkScriptConfig config = new BaseStation.SdkScriptConfig();
    PropertyInfo scriptConfigProperty = _AvailableScriptProperties[scriptIndex];
    // Only the selected script's property is given a fresh instance; every other script property
    // of the new config keeps its default.
    var scriptConfig = System.Activator.CreateInstance(scriptConfigProperty.PropertyType);
    scriptConfigProperty.SetValue(config, scriptConfig, null);

    if (_GenericElements.Count != 0) {
      // Each row writes its own setting into the instance that was just attached to config.
      foreach (SdkScriptConfigGenericElement element in _GenericElements) {
        element.SetConfigFromValue(config);
      }
    }

    if (_VehicleElements.Count != 0) {
      foreach (SdkScriptConfigVehicleElement element in _VehicleElements) {
        element.SetConfigFromValue(config);
      }
    }

    BaseStation.SdkCreateScript createScript = new BaseStation.SdkCreateScript();
    createScript.scriptToken = GenerateNewToken();
    createScript.scriptConfig = config;

    return createScript;
  }

  private ushort GenerateNewToken() {
    // Post-increment returns the current value and then advances it, so calls return 1, 2, 3 and
    // so on. In C#'s default unchecked context, 65535 is followed by 0.
    return _currentTokenID++;
  }
#endregion
}
