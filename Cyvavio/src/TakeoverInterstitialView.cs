/*
 * Fills the takeover modal from a player id and a vehicle model id, showing one of two child
 * views. InitializeView activates exactly one of the local and remote GameObjects, then fills only
 * that view's images. The local path sets the vehicle image and logo. The remote path also sets
 * the avatar torso and the player name. All sprites are set from resource keys that the meta-game
 * service builds from the ids.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio.Bridge;

/// <summary>
/// Takeover modal showing the vehicle alone for the local player, or the avatar, name and vehicle
/// for another player.
/// </summary>
public class TakeoverInterstitialView : ViewController
{
  [SerializeField]
  private OverdriveImage _AvatarImage;
  [SerializeField]
  private OverdriveText _PlayerName;
  [SerializeField]
  private OverdriveImage _VehicleImage;
  [SerializeField]
  private OverdriveImage _VehicleLogo;
  [SerializeField]
  private OverdriveImage _LocalPlayerVehicleImage;
  [SerializeField]
  private OverdriveImage _LocalPlayerVehicleLogoImage;
  [SerializeField]
  private GameObject _LocalPlayerView;
  [SerializeField]
  private GameObject _RemotePlayerView;

  public void InitializeView(byte playerId, byte modelId, bool isLocalPlayer)
  {
    DAS.Debug("TakeoverInterstitialView.InitializeView", "Initializing Takeover Interstitial Modal");
    // Both views are set on every call, so reusing the modal switches between the local and remote
    // layouts.
    if (isLocalPlayer)
    {
      _LocalPlayerView.SetActive(true);
      _RemotePlayerView.SetActive(false);
      SetupLocalVehicle(modelId);
    }
    else
    {
      _LocalPlayerView.SetActive(false);
      _RemotePlayerView.SetActive(true);
      SetupRemotePlayerView(playerId);
      SetupRemoteVehicleView(modelId);
    }
  }

  private void SetupLocalVehicle(byte modelId)
  {
    // The local and remote paths build the same keys, the large left-facing image and the logo,
    // but write them to different image components.
    string vehicleImageKey = MetaGameServices.GetVehicleImageResourceKey(modelId, VehicleImageType.Left, VehicleImageSize.Large);
    string vehicleLogoKey = MetaGameServices.GetVehicleLogoResourceKey(modelId);
    _LocalPlayerVehicleImage.SetSpriteFromKey(vehicleImageKey, null);
    _LocalPlayerVehicleLogoImage.SetSpriteFromKey(vehicleLogoKey, null);
  }

  private void SetupRemotePlayerView(byte playerId)
  {
    DAS.Debug("TakeoverInterstitialView.SetupPlayerView", "Setting Up Player View for Takeover Interstitial");
    GamePlayerData gamePlayer;
    // The result of TryGetPlayer is not checked; gamePlayer is used as filled in.
    Context.Lobby.TryGetPlayer(playerId, out gamePlayer);
    PlayerData playerData = PlayerService.GetPlayer(playerId);
    // A commander shows its own torso art; other players get one of two driver torsos by avatar
    // character.
    if (gamePlayer.IsCommander())
    {
      // Only the commander branch activates the avatar image; the two driver branches set a sprite
      // and keep the image's current active state.
      _AvatarImage.gameObject.SetActive(true);
      _AvatarImage.SetSpriteFromKey(gamePlayer.GetCommander().TorsoLargeImageResourceKey, gamePlayer.GetCommander().TorsoLargePlaceholderResourceKey);
    }
    else if (playerData.avatarPaperDoll.character == 1)
    {
      // An avatar character value of 1 selects the second driver torso; any other value falls
      // through to the first.
      _AvatarImage.SetSpriteFromKey("CommanderDriver2/CommanderDriver2_torso", null);
    }
    else
    {
      _AvatarImage.SetSpriteFromKey("CommanderDriver1/CommanderDriver1_torso", null);
    }
    // The displayed name comes from the player service by id, not from the lobby player.
    _PlayerName.text = PlayerService.GetPlayerName(playerId);
  }

  private void SetupRemoteVehicleView(byte modelId)
  {
    DAS.Debug("TakeoverInterstitialView.SetupVehicleView", "Setting Up Vehicle View for Takeover Interstitial");
    string vehicleImageKey = MetaGameServices.GetVehicleImageResourceKey(modelId, VehicleImageType.Left, VehicleImageSize.Large);
    string vehicleLogoKey = MetaGameServices.GetVehicleLogoResourceKey(modelId);
    _VehicleImage.SetSpriteFromKey(vehicleImageKey, null);
    _VehicleLogo.SetSpriteFromKey(vehicleLogoKey, null);
  }
}
