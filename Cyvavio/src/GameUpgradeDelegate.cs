/*
 * Asks the engine for the full upgrade list and, when the reply arrives, hands it to
 * GameUpgradeGen2 and sets IsDataRequestCompleted, which stays false from the send until that
 * reply.
 */
using Cyvavio.DriveEngine.ExternalInterface;

public class GameUpgradeDelegate {

  public GameUpgradeDelegate() {
  }
  
  public void HandleUpdateGameUpgradesCallback(FromEngineMessage message) {
    GameUpgradeGen2.ReceiveUpgradeList(message.updateGameUpgrades);
    GameUpgradeGen2.IsDataRequestCompleted = true;
  }
  
  public void RefreshGameUpgrades() {
    GameUpgradeGen2.IsDataRequestCompleted = false;
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.updateGameUpgrades, this, HandleUpdateGameUpgradesCallback);
    ToEngineMessage message = new ToEngineMessage();
    message.requestGameUpgradeUpdateAll = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

}
