/*
 * Runs a timed disabled screen. BeginDisabledState shows the opponent's portrait, the item and the
 * vehicle image and logo, zeroes the bar and shield, and starts a countdown. Update then grows
 * both fills with elapsed time, recolours the four bar images from the thresholds given to
 * Initialize, and raises OnDisabledComplete once the duration has passed. Initialize must run
 * first, because Update reads the threshold list every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio.Bridge;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using System.Collections.Generic;

public class sb_Gamepad_Disabled_View : View {
  public delegate void DisabledComplete();

  public AnimatedHealthBarFillComponent DisabledHealthBarComp;
  public OverdriveImage DisabledHealthBar;
  public OverdriveImage DisabledHealthBarMask;
  public OverdriveImage DisabledHealthBarShield;
  public OverdriveImage DisabledHealthBarBase;

  [SerializeField]
  OverdriveImage _AvatarImage;

  [SerializeField]
  OverdriveImage _ItemImage;

  [SerializeField]
  OverdriveImage _VehicleLogo;

  [SerializeField]
  OverdriveImage _VehicleImage;

  public event DisabledComplete OnDisabledComplete;

  bool _IsDisabled = false;
  float _Duration = 0.0f;
  float _ElapsedDuration = 0.0f;
  /// <summary>
  /// Kept by reference from Initialize. Update reads entries 0, 1 and 2, so the list needs at least
  /// three. The middle band is reachable only when entry 2's threshold is at or below entry 1's.
  /// </summary>
  List<sb_Vehicle_View.HealthColorThreshold> HealthThresholds;
	
	public void Initialize(List<sb_Vehicle_View.HealthColorThreshold> colorList) {
    HealthThresholds = new List<sb_Vehicle_View.HealthColorThreshold>();
    HealthThresholds = colorList;
  }

  public void BeginDisabledState(GamePlayerData opponent, uint itemId, byte modelId, float duration) {

    DAS.Debug("DisabledView", "Setting up opponent you were killed by image");

    _IsDisabled = true;
    _Duration = duration;
    _ElapsedDuration = 0.0f;
    DisabledHealthBarComp.FillAmount = 0.0f;
    DisabledHealthBarShield.fillAmount = 0;
    // The player record is used only for opponents who are not commanders, to pick a torso image.
    PlayerData data = Cyvavio.ApplicationServices.PlayerService.GetPlayer(opponent.GamePlayerId);
    if(opponent.IsCommander()) {
      _AvatarImage.SetSpriteFromKey(opponent.GetCommander().TorsoLargeImageResourceKey, opponent.GetCommander().TorsoLargePlaceholderResourceKey);
    } else {
      // Avatar character 1 gets one fixed torso key, and every other value gets the other.
      if(data.avatarPaperDoll.character == 1) {
        _AvatarImage.SetSpriteFromKey("CommanderDriver2/CommanderDriver2_torso");
      } else {
        _AvatarImage.SetSpriteFromKey("CommanderDriver1/CommanderDriver1_torso");
      }
    }
    _ItemImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(GameItem.GetItem(itemId), ItemImageSize.Large));
    _VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(modelId, VehicleImageType.Left, VehicleImageSize.Small));
    _VehicleLogo.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(modelId));
  }

  void Update() {
    if(_IsDisabled) {
      //Fill Health Bar
      DisabledHealthBarComp.FillAmount += Mathf.Lerp(0, 1, Time.deltaTime / _Duration);
      DisabledHealthBarShield.fillAmount += Mathf.Lerp(0, 1, Time.deltaTime / _Duration);
      //Update Color Based on Health
      if(DisabledHealthBarComp.FillAmount <= HealthThresholds[2].Threshold) {
        DisabledHealthBar.color = HealthThresholds[2].Color;
        DisabledHealthBarMask.color = HealthThresholds[2].Color;
        DisabledHealthBarShield.color = HealthThresholds[2].Color;
        DisabledHealthBarBase.color = HealthThresholds[2].Color;
      } else if(DisabledHealthBarComp.FillAmount >= HealthThresholds[2].Threshold && DisabledHealthBarComp.FillAmount <= HealthThresholds[1].Threshold) {
        DisabledHealthBar.color = HealthThresholds[1].Color;
        DisabledHealthBarMask.color = HealthThresholds[1].Color;
        DisabledHealthBarShield.color = HealthThresholds[1].Color;
        DisabledHealthBarBase.color = HealthThresholds[1].Color;
      } else {
        DisabledHealthBar.color = HealthThresholds[0].Color;
        DisabledHealthBarMask.color = HealthThresholds[0].Color;
        DisabledHealthBarShield.color = HealthThresholds[0].Color;
        DisabledHealthBarBase.color = HealthThresholds[0].Color;
      }
      _ElapsedDuration += Time.deltaTime;
      // The flag clears before the event fires, so completion is raised only once per
      // BeginDisabledState.
      if(_ElapsedDuration >= _Duration) {
        _IsDisabled = false;
        if(OnDisabledComplete != null) {
          OnDisabledComplete();
        }
      }
    }
  }

  /// <summary>
  /// resets the disabled scene, must be called when the game ends
  /// </summary>
  public void ResetDisabledView() {
    DAS.Debug("DisabledView", "Resetting Disabled View");
    _ItemImage.sprite = null;
    _IsDisabled = false;
    DisabledHealthBarComp.FillAmount = 0.0f;
    DisabledHealthBarShield.fillAmount = 0;
    _ElapsedDuration = 0.0f;
  }
}
