/*
 * Base class for SDK UI panels. While enabled, it listens to the game service's base-station and
 * SDK message events, and it shows one child panel at a time through SdkPanelButton. Subclasses
 * override the two empty receive hooks. They send SDK messages through SendSDKMessage, which wraps
 * each one in a base-station message.
 */
using UnityEngine;
using Cyvavio;
using BaseStation;

public class SdkPanel : MonoBehaviour
{
  [SerializeField]
  SdkPanelButton _DefaultPanelButton;

  [SerializeField]
  GameObject _ForegroundPriorityChild;

  SdkPanelButton _ActivePanelButton;
  // Reference to PanelButton Class

  protected virtual void OnEnable()
  {
    // The callbacks are registered before the default panel is shown. Re-enabling shows the
    // default panel again, and SetActivePanel ignores it if it is already the active one.
    RegisterEventCallbacks();
    if (_DefaultPanelButton)
      SetActivePanel(_DefaultPanelButton);
  }

  protected virtual void OnDisable() {
    UnRegisterEventCallbacks();
  }
  // Update Active Panel to be displayed.
  public void  SetActivePanel (SdkPanelButton panelButton) {
    if(_ActivePanelButton != panelButton) {
      if(_ActivePanelButton != null) {
        _ActivePanelButton.HidePanel();
      }
      _ActivePanelButton = panelButton;
      _ActivePanelButton.ShowPanel();
      // Moving the foreground child to the last sibling keeps it drawn above the panel that was
      // just shown.
      if(_ForegroundPriorityChild != null)
        _ForegroundPriorityChild.transform.SetAsLastSibling();
    }
  }

  protected void SendSDKMessage(SdkMessage sdkMsg)
  {
    BsMessageContents msgContents = new BsMessageContents();
    msgContents.sdkMessage = sdkMsg;
    ApplicationServices.GameService.SendBsMessage(msgContents);
  }

  private void RegisterEventCallbacks() {
    ApplicationServices.GameService.OnBsMessageReceived += ReceiveBsMessageEvent;
    ApplicationServices.GameService.OnSdkMessageRecieved += ReceiveSdkMessageEvent;
  }

  private void UnRegisterEventCallbacks() {
    ApplicationServices.GameService.OnBsMessageReceived -= ReceiveBsMessageEvent;
    ApplicationServices.GameService.OnSdkMessageRecieved -= ReceiveSdkMessageEvent;
  }
  protected virtual void ReceiveBsMessageEvent(BsMessageContents messageContents)
  {

  }

  protected virtual void ReceiveSdkMessageEvent(SdkMessageContents messageContents)
  {

  }

}
