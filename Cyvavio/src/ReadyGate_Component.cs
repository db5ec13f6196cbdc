/*
 * Synchronizes a ready gate across players. SendReady tells the game service this player is ready
 * and starts a coroutine that waits for the gate-passed flag. The local gamepad's gate-passed
 * event sets that flag. Without remote players or when not host, the handler stops the coroutine
 * and raises OnReadyGatePassedEvent directly. A host with remote players only sets the flag, which
 * lets the waiting coroutine raise the event, and also schedules a StartCountDownPhase call after
 * READY_SYNC_TIMEOUT. RegisterEvents must be called before the gamepad event can reach this
 * component.
 */
using UnityEngine;
using Cyvavio.Core.Notifications;
using static Cyvavio.ApplicationServices;

public class ReadyGate_Component : MonoBehaviour {

  public delegate void OnReadyGatePassed();

  private static readonly float READY_SYNC_TIMEOUT = float.MaxValue;

  // sends a functor to be invoked when the associated readygate passes
  public event OnReadyGatePassed OnReadyGatePassedEvent;

  private System.Collections.IEnumerator _AttemptToAdvance;
  private bool _PassReadyMessageReceived;

  public bool ShouldShowReadyGate() {
    // do we have any remote players?
    var numRemotes = PlayerService.GetNumRemotePlayers();
    return numRemotes > 0;
  }

  public void RegisterEvents() {
    GameService.LocalGamepad.OnReadyGatePassedEvent += ReceivePassReadyGateEvent;
  }

  public void UnregisterEvents() {
    GameService.LocalGamepad.OnReadyGatePassedEvent -= ReceivePassReadyGateEvent;
  }

  public void SendReady() {
    GameService.SendReadyForGenericReadyGate();
    // Resetting the flag before the coroutine starts keeps an earlier pass from satisfying the new
    // wait.
    _PassReadyMessageReceived = false;
    _AttemptToAdvance = AdvanceThroughGateIfAllReady();
    StartCoroutine(_AttemptToAdvance);
  }

  private void ReceivePassReadyGateEvent() {
    _PassReadyMessageReceived = true;
    if( PlayerService.isLocalPlayerHost() && PlayerService.GetNumRemotePlayers()>0 ) {
      Invoke("StartCountDownPhase", READY_SYNC_TIMEOUT);
    }else {
      if (_AttemptToAdvance != null) {
        StopCoroutine(_AttemptToAdvance);
        _AttemptToAdvance = null;
      }
      ReadyGatePassed();
    }
  }

  private System.Collections.IEnumerator AdvanceThroughGateIfAllReady() {
    yield return new WaitUntil(() => { return _PassReadyMessageReceived; } );
    ReadyGatePassed();
  }

  private void ReadyGatePassed() {
    if (OnReadyGatePassedEvent != null) {
      OnReadyGatePassedEvent();
    }
  }

}
