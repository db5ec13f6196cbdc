/*
 * Shows one vehicle script as a selectable list row, and colors its toggle by selection or by the
 * script's status. Every change of the toggle's value goes to SetSelected, which repaints the row.
 * SetSelected raises OnSelected only when the row becomes selected. HandleScriptNotification turns
 * an incoming script notification into a status, or destroys the row, and then repaints. The
 * selection color takes precedence over every status color.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseStation;

public delegate void ScriptElementSelectedHandler(SdkActiveScriptElement scriptElement);

public class SdkActiveScriptElement : MonoBehaviour
{
  [SerializeField]
  private bool _Selected = false;
  [SerializeField]
  private Color _SelectedHighlightColor;
  [SerializeField]
  private Color _PendingHighlightColor;
  [SerializeField]
  private Color _RunningHighlightColor;
  [SerializeField]
  private Color _FailedHighlightColor;
  [SerializeField]
  private Text _Text;

  private string _ScriptName;

  [SerializeField]
  private Toggle _Toggle;

  public EScriptStatus status = EScriptStatus.pending;

  private int _ScriptIndex;

  private ushort _Token;

  public SdkScriptConfig config;

  private byte[] _ControlledVehicles;

  private byte[] _InvolvedVehicles;

  public string ScriptName {
    get { return _ScriptName; }
    // The label is rebuilt from the name and the current token, so setting Token first gives text
    // such as "name Token: 7".
    set { _ScriptName = value; _Text.text = string.Concat(_ScriptName, " Token: ", _Token.ToString()); }
  }

  public Toggle Toggle {
    get { return _Toggle;  }
  }

  public int ScriptIndex {
    get { return _ScriptIndex; }
    set { _ScriptIndex = value; }
  }

  public ushort Token {
    get { return _Token; }
    set {
      _Token = value;
      // Appends the token's digits to whatever label is already shown, and leaves an empty label
      // empty.
      if (_Text.text != string.Empty)
      {
        _Text.text += _Token.ToString();
      }
    }
  }

  public byte[] ControlledVehicles {
    get { return _ControlledVehicles; }
    set { _ControlledVehicles = value; }
  }

  public byte[] InvolvedVehicles {
    get { return _InvolvedVehicles; }
    set { _InvolvedVehicles = value; }
  }

  public event ScriptElementSelectedHandler OnSelected;

  private void Start()
  {
    // Toggling on and toggling off both go through SetSelected. The first SetHighLight paints the
    // status color before any click.
    _Toggle.onValueChanged.AddListener(SetSelected);
    SetHighLight();
  }

  public void SetSelected(bool selected)
  {
    this._Selected = selected;
    SetHighLight();
    // OnSelected fires only when the row becomes selected, not when it is deselected, and only if
    // something has subscribed.
    if (selected && OnSelected != null)
      OnSelected(this);
  }

  public void SetToggleGroup (ToggleGroup toggleGroup)
  {
    this._Toggle.group = toggleGroup;
  }

  public void SetHighLight()
  {
    if (_Selected)
    {
      _Toggle.image.color = _SelectedHighlightColor;
    }
    else
    {
      // Each status has its own color, and ready uses plain white rather than a configured color.
      switch (status)
      {
        case EScriptStatus.ready: _Toggle.image.color = Color.white;
          break;
        case EScriptStatus.pending: _Toggle.image.color = _PendingHighlightColor;
          break;
        case EScriptStatus.running: _Toggle.image.color = _RunningHighlightColor;
          break;
        case EScriptStatus.failed: _Toggle.image.color = _FailedHighlightColor;
          break;
      }
    }
  }

  public void HandleScriptNotification(SdkScriptNotification notification)
  {
    switch (notification.notificationType)
    {
      case EScriptNotificationType.Created:
      case EScriptNotificationType.Stopped:
      case EScriptNotificationType.Completed:
        status = EScriptStatus.ready;
        break;
      case EScriptNotificationType.Running:
        status = EScriptStatus.running;
        break;
      case EScriptNotificationType.Deleted:
      case EScriptNotificationType.CreationError:
        // Deleted and CreationError remove the whole row and return early, because there is
        // nothing left to repaint.
        Destroy(this.gameObject);
        return;
      case EScriptNotificationType.RunError:
      case EScriptNotificationType.StopError:
      case EScriptNotificationType.DeletionError:
        status = EScriptStatus.failed;
        break;
    }
    // Notification types not listed above keep the previous status but still repaint.
    SetHighLight();
  }
}
