namespace Cyvavio.Core.UI.Navigation
{
  using UnityEngine;
  using UnityEngine.Events;
  using UnityEngine.UI;
  

  /// <summary>
  /// An alert object that is meant to be setup/configured and dynamically loaded into
  /// an instance of a NavigationController. Can be dismissed by NavigationController.DismissAlert
  /// or dismissing the system navigator.
  /// </summary>
  [RequireComponent(typeof(Canvas))]
  public partial class AlertView : View
  {
    [SerializeField]
    private Button _OKButton;
    [SerializeField]
    private Button _CancelButton;
    [SerializeField]
    private Button _CloseButton;
    [SerializeField]
    private Text _TitleText;
    [SerializeField]
    private Text _MessageText;

    internal bool EventHandled { get; private set; }
    internal bool ActionHandlingInProgress { get; private set; }

    internal event AlertActionDelegate OnAlertAction;

    internal void InitializeAlertWithOptions(string title, string message, bool ok, bool cancel, bool close)
    {
      // overrideSorting lets this alert's Canvas use its own sort order instead of inheriting the
      // parent's.
      GetComponent<Canvas>().overrideSorting = true;

      InitializeButton(ok, _OKButton, AlertButtonFlag.OK);
      InitializeButton(cancel, _CancelButton, AlertButtonFlag.Cancel);
      InitializeButton(close, _CloseButton, AlertButtonFlag.Close);
      _TitleText.text = title;
      _MessageText.text = message;
    }

    public string Title { get { return _TitleText.text; } set { _TitleText.text = value; } }
    public string Message { get { return _MessageText.text; } set { _MessageText.text = value; } }

    /// <summary>
    /// Customize the OK button text.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetOKText(string text)
    {
      if (_OKButton != null)
      {
        _OKButton.GetComponentInChildren<Text>().text = text;
      }
    }

    /// <summary>
    /// Customize the Cancel button text.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetCancelText(string text)
    {
      if (_CancelButton != null)
      {
        _CancelButton.GetComponentInChildren<Text>().text = text;
      }
    }

    /// <summary>
    /// Customize the Close button text.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetCloseText(string text)
    {
      if (_CloseButton != null)
      {
        _CloseButton.GetComponentInChildren<Text>().text = text;
      }
    }
    /// <summary>
    /// Tell the alert system that you've handled an event and do not want the alert
    /// to automatically dismiss.
    /// </summary>
    public void HandleEvent()
    {
      EventHandled = true;
    }
    private void InitializeButton(bool shouldShow, Button button, AlertButtonFlag result)
    {
      if (button != null)
      {
        // Listeners are cleared first, so calling this again never stacks handlers on the same
        // button.
        button.onClick.RemoveAllListeners();
        if (shouldShow)
        {
          button.onClick.AddListener(delegate
          {
            // Reset on every click, so only a HandleEvent call during this click's callback keeps
            // the alert open.
            EventHandled = false;
            // Clicks during a transition are ignored.
            if (!IsTransitioning) {
              ActionHandlingInProgress = true;
            if (OnAlertAction != null)
            {
              OnAlertAction(this, result);
                // The callback is cleared after the first action, so later clicks only dismiss the
                // alert.
                OnAlertAction = null;
            }
            ActionHandlingInProgress = false;

            if (!EventHandled)
            {
                // This runs only when the handler did not call HandleEvent.
                NavigationController.DismissAlert(this);
            }
            }
          });
        }
        else
        {
          button.gameObject.SetActive(false);
        }
      }
    }
  }
}
