/*
 * Fills the hacked screen with the opponent's picture and upper-cased name. Commanders get their
 * full-body image with a placeholder key. Other players get one of two fixed torso images, chosen
 * by their avatar character.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;

public class sb_Gamepad_Hacked_View : View {
  [Header("View References")]
  [SerializeField]
  OverdriveText _CommanderText;

  [SerializeField]
  OverdriveImage _CommanderImage;

  public void Setup(GamePlayerData opponent) {
    PlayerData data = Cyvavio.ApplicationServices.PlayerService.GetPlayer(opponent.GamePlayerId);
    if(opponent.IsCommander()) {
      _CommanderImage.SetSpriteFromKey(opponent.GetCommander().FullBodyImageResourceKey, opponent.GetCommander().FullBodyPlaceholderResourceKey);
    } else {
      if(data.avatarPaperDoll.character == 1) {
        _CommanderImage.SetSpriteFromKey("CommanderDriver2/CommanderDriver2_torso");
      } else {
        _CommanderImage.SetSpriteFromKey("CommanderDriver1/CommanderDriver1_torso");
      }
    }
    _CommanderText.text = data.PlayerName.ToUpper();
  }
}
