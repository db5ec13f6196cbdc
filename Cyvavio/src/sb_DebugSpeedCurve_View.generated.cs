/*
 * Shows the latest driving state from base-station messages, meaning acceleration, lane and speed,
 * in a debug text. The handler is attached to GameService's message event as the view starts
 * transitioning in, and detached as it starts transitioning out, so messages stop updating the
 * text once the view leaves. Messages with any other tag are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using static Cyvavio.ApplicationServices;
using BaseStation;

public class sb_DebugSpeedCurve_View : View {
  public Cyvavio.UI.OverdriveText DebugText;
  protected override void WillTransitionIn() {
      base.WillTransitionIn();
      RegisterEventCallbacks();

  }

  protected override void WillTransitionOut() {
      UnRegisterEventCallbacks();
      base.WillTransitionOut();
  }

  private void RegisterEventCallbacks() {
    GameService.OnBsMessageReceived += ReceiveBsMessageEvent;
  }
  private void UnRegisterEventCallbacks() {
    GameService.OnBsMessageReceived -= ReceiveBsMessageEvent;
  }
  protected virtual void ReceiveBsMessageEvent(BsMessageContents msgContents) {
    switch (msgContents.GetTag()) {
    case BsMessageContents.Tag.drivingState: {
        var driveStateMessage = msgContents.drivingState;
        if (DebugText != null)
        {
          DebugText.text = string.Format("Accel: {0}\nLane: {1}\nSpeed: {2}", driveStateMessage.accel, driveStateMessage.lane, driveStateMessage.speed);          
        }
        break;
      }
    default:
      // Unhandled Event
      break;
    }
  }

}
