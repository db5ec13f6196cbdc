/*
 * Shows the player's profile and vehicle progress on an overlay and animates post-race upgrades.
 * Initialize moves the overlay behind its siblings, hides the vehicle views and makes the upgrade
 * panels and loot images transparent. ApplyProfile fills the left-side texts, either from the live
 * profile or from a snapshot taken before results. The Animate*Upgrade methods set the panel text
 * and fade the panel in after a delay. The coroutines wait on a tween or a delay, then re-read the
 * local profile and refresh the rank text and the vehicle level view, using the lobby's local
 * vehicle model where needed.
 */
using System.Collections;
using DG.Tweening;
using Cyvavio.Bridge;
using Cyvavio;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public partial class ProgressionOverlayView : Cyvavio.Core.UI.Navigation.View {
  [SerializeField]
  public Cyvavio.UI.OverdriveButton ProfileButton;

  [SerializeField]
  public Cyvavio.UI.OverdriveButton GarageButton;

  [SerializeField]
  public Cyvavio.UI.OverdriveButton TracksButton;

  // Left side
  [SerializeField]
  Text _PlayerNameText;
  [SerializeField]
  Text _RankText;
  [SerializeField]
  Text _StarsText;
  [SerializeField]
  Text _PointsText;
  [SerializeField]
  AvatarPaperDollController _PlayerAvatar;
  [SerializeField]
  OverdriveImage _VehicleLogoImage;
  [SerializeField]
  OverdriveImage _VehicleImage;
  [SerializeField]
  OverdriveImage _ProfileButtonBackground;
  [SerializeField]
  OverdriveImage _ProfileButtonForeground;
  [SerializeField]
  GameObject _AvatarImages;

  // Right side
  [SerializeField]
  GameObject _LevelUpgradePanel;
  public VehicleLevelView VehicleLevelView { get{ return _VehicleLevelView; } }
  [SerializeField]
  VehicleLevelView _VehicleLevelView;
  [SerializeField]
  GameObject _RankUpgradePanel;
  [SerializeField]
  OverdriveImage _RankUpgradeImage;
  [SerializeField]
  Text _RankUpgradeText;

  [SerializeField]
  GameObject _StarsUpgradePanel;
  [SerializeField]
  OverdriveImage _StarsUpgradeImage;
  [SerializeField]
  Text _StarsUpgradeText;

  [SerializeField]
  GameObject _PointsUpgradePanel;
  [SerializeField]
  OverdriveImage _PointsUpgradeImage;
  [SerializeField]
  Text _PointsUpgradeText;
  
  [SerializeField]
  OverdriveImage _ProfileLootImage1;
  [SerializeField]
  OverdriveImage _ProfileLootImage2;
  [SerializeField]
  OverdriveImage _ProfileLootImage3;
  [SerializeField]
  Material _DisabledMaterial;

  /// <summary>
  /// Set in Initialize from the screen size. On a 1920x1080 screen the profile point is (288, 324).
  /// </summary>
  float _ProfileX;
  float _ProfileY;

  [SerializeField]
  OverdriveImage _GarageLootImage1;
  [SerializeField]
  OverdriveImage _GarageLootImage2;
  [SerializeField]
  OverdriveImage _GarageLootImage3;

  float _GarageX;
  float _GarageY;

  /// <summary>
  /// Refreshes the avatar each time the overlay is enabled, so it matches the current local
  /// profile.
  /// </summary>
  protected override void OnEnable() {
    base.OnEnable();
    UpdateAvatar();
  }

  public void UpdateAvatar()
  {
    _PlayerAvatar.ConfigureAvatar(ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData(), AvatarPaperDollController.AvatarRigType.Torso);
    _PlayerAvatar.Flip(); // hack because avatar photo is backwards
  }

  /// <summary>
  /// The button background, the foreground and the avatar images all receive the same
  /// _DisabledMaterial with _Opacity set to 1.
  /// </summary>
  public void DisableProfileButton()
  {
    ProfileButton.interactable = false;

    Image backImg = _ProfileButtonBackground;
    backImg.material = _DisabledMaterial;
    backImg.material.SetFloat("_Opacity", 1f);

    Image frontImg = _ProfileButtonForeground;
    frontImg.material = _DisabledMaterial;
    frontImg.material.SetFloat("_Opacity", 1f);

    // Without includeInactive, GetComponentsInChildren returns only active OverdriveImages, and it
    // includes one on _AvatarImages itself.
    Image[] avatarImages = _AvatarImages.GetComponentsInChildren<OverdriveImage>();
    for (int i = 0; i < avatarImages.Length; i++)
    {
      avatarImages[i].material = _DisabledMaterial;
      avatarImages[i].material.SetFloat("_Opacity", 1f);
    }
  }

  public void Initialize() {
    // As the first sibling, the overlay is drawn before, and therefore behind, the other children
    // of its parent.
    transform.SetAsFirstSibling();
    // set child panel states
    _VehicleLevelView.gameObject.SetActive(false);
    _VehicleImage.gameObject.SetActive(false);

    _ProfileX = Screen.width * 0.15f;
    _ProfileY = Screen.height * 0.3f;
    _GarageX = Screen.width * 0.15f;
    _GarageY = Screen.height * 0.2f;

    // A zero-duration DOFade sets alpha at once; the logo stays invisible until ShowVehicle sets
    // it back to 1.
    _VehicleLogoImage.DOFade(0, 0);

    _LevelUpgradePanel.GetComponent<CanvasGroup>().DOFade(0f, 0f);
    _RankUpgradePanel.GetComponent<CanvasGroup>().DOFade(0f, 0f);
    _StarsUpgradePanel.GetComponent<CanvasGroup>().DOFade(0f, 0f);
    _PointsUpgradePanel.GetComponent<CanvasGroup>().DOFade(0f, 0f);

    // The loot images are activated but made fully transparent, so they exist in the hierarchy
    // without being seen until their alpha is raised.
    _ProfileLootImage1.gameObject.SetActive(true);
    _ProfileLootImage2.gameObject.SetActive(true);
    _ProfileLootImage3.gameObject.SetActive(true);
    _GarageLootImage1.gameObject.SetActive(true);
    _GarageLootImage2.gameObject.SetActive(true);
    _GarageLootImage3.gameObject.SetActive(true);

    _ProfileLootImage1.DOFade(0, 0);
    _ProfileLootImage2.DOFade(0, 0);
    _ProfileLootImage3.DOFade(0, 0);
    _GarageLootImage1.DOFade(0, 0);
    _GarageLootImage2.DOFade(0, 0);
    _GarageLootImage3.DOFade(0, 0);
  }

  public void AnimateRankUpgrade(float delay)
  {
    _RankUpgradeText.text = Localization.Get("general.rankUp");

    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
    // Reports the rank held by the local profile at the moment of the call.
    DAS.Event("game.end.driver_rank_up", string.Format("{0}", profile.GetRank()));

    AnimateUpgradePanel(_RankUpgradePanel, delay);
  }

  public void AnimateStarsUpgrade(uint delta, float delay)
  {
    _StarsUpgradeText.text = string.Format("{0}: +{1}", Localization.Get("general.stars"), delta);
    // The sound plays at delay + 1 s and the panel fades from delay + 1.5 s to delay + 2 s. With
    // delay 2, the sound plays at 3 s and the panel is fully shown at 4 s.
    AnimateUpgradePanel(_StarsUpgradePanel, delay + 1.5f);
    
    DOVirtual.DelayedCall(delay + 1f, () =>
    {
      Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Playerstarsadd);
    });
    

    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
    DAS.Event("game.end.star_count", string.Format("{0}", profile.GetStarCount()));
  }

  public void AnimatePointsUpgrade(uint delta, float delay)
  {
    _PointsUpgradeText.text = string.Format("{0}: +{1}", Localization.Get("general.points"), delta);
    // Uses the same 1.5 s offset as the stars panel, but plays no sound and sends no analytics
    // event.
    AnimateUpgradePanel(_PointsUpgradePanel, delay + 1.5f);
  }

  /// <summary>
  /// Stars are shown as current over max, for example "12 / 30". This overload leaves the vehicle
  /// level view untouched.
  /// </summary>
  public void ApplyProfile(ProfileData profile) {
    _PlayerNameText.text = profile.GetName();
    _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), profile.GetRank());
    _StarsText.text = profile.GetStarCount() + " / " + profile.GetMaxStarCount();
    _PointsText.text = profile.Coins.ToString();

    UpdateAvatar();
  }

  /// <summary>
  /// The snapshot overload also seeds the vehicle level view, so a later live SetVehicleLevel call
  /// can animate from these values.
  /// </summary>
  public void ApplyProfile(PreResultsProfileValues prevProfile) {
    _PlayerNameText.text = prevProfile.name;
    _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), prevProfile.rank);
    _StarsText.text = prevProfile.currStars + " / " + prevProfile.maxStars;
    _PointsText.text = prevProfile.coins.ToString();

    _VehicleLevelView.SetVehicleLevel(prevProfile);

    UpdateAvatar();
  }

  /// <summary>
  /// Only sets the text and sprites; the images stay hidden until ShowVehicle, because Initialize
  /// deactivated them.
  /// </summary>
  public void ApplyVehicle(Cyvavio.Models.Vehicle vehicle) {
    ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
    _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), profile.GetRank());
    
    _VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(vehicle.ModelId, VehicleImageType.Right, VehicleImageSize.Small));
    _VehicleLogoImage.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(vehicle.ModelId));
  }

  public void ApplyVehicleTypeId(byte vehicleTypeId) {
    _VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(vehicleTypeId, VehicleImageType.Right, VehicleImageSize.Small));
    _VehicleLogoImage.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(vehicleTypeId));
  }
  
  /// <summary>
  /// Undoes Initialize's hiding: activates the level view and the vehicle image, then sets the logo
  /// alpha to 1 at once.
  /// </summary>
  public void ShowVehicle()
  {
    _VehicleLevelView.gameObject.SetActive(true);
    _VehicleImage.gameObject.SetActive(true);

    _VehicleLogoImage.gameObject.SetActive(true);
    _VehicleLogoImage.enabled = true;
    _VehicleLogoImage.DOFade(1, 0);
  }

  /// <summary>
  /// Applies the live profile only after the tween completes, so the texts jump to their new values
  /// at that moment.
  /// </summary>
  IEnumerator ProfileTweenEnd(Tweener tween)
  {
    yield return tween.WaitForCompletion();
    ProfileData newData = ApplicationServices.ProfileService.GetLocalProfile();

    ApplyProfile(newData);
  }

  /// <summary>
  /// Reads the vehicle model from Context.Lobby.LocalPlayer, so the lobby still needs a local
  /// player with a vehicle when the tween ends.
  /// </summary>
  IEnumerator VehicleTweenEnd(Tweener tween)
  {
    yield return tween.WaitForCompletion();
    ProfileData newData = ApplicationServices.ProfileService.GetLocalProfile();
    _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), newData.GetRank());
    byte vehicleTypeId = 0;
    vehicleTypeId = Context.Lobby.LocalPlayer.Vehicle.ModelId;
    _VehicleLevelView.SetVehicleLevel(newData, vehicleTypeId);
  }

  /// <summary>
  /// Does the same refresh after a plain time delay, then reports the new vehicle level, with the
  /// vehicle model id under "$data".
  /// </summary>
  IEnumerator VehicleXpUpgrade(float delay)
  {
    yield return new WaitForSeconds(delay);
    ProfileData newData = ApplicationServices.ProfileService.GetLocalProfile();
    _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), newData.GetRank());
    byte vehicleTypeId = 0;
    vehicleTypeId = Context.Lobby.LocalPlayer.Vehicle.ModelId;
    _VehicleLevelView.SetVehicleLevel(newData, vehicleTypeId);

    string eventName = "game.end.vehicle_type_level_up";
    string eventValue = string.Format("{0}", newData.GetVehicleLevel(vehicleTypeId));
    Dictionary<string,string> eventContext = new Dictionary<string, string>();
    eventContext.Add("$data", string.Format("{0}", vehicleTypeId));
    DAS.Event(eventName, eventValue, eventContext);
  }

  /// <summary>
  /// Fades in an upgrade panel (Initialize left it transparent) once the delay has passed; it
  /// stays shown with the rest of the overlay.
  /// </summary>
  void AnimateUpgradePanel(GameObject panel, float delay)
  {
    // The fade lasts 0.5 s once the delay has passed, so a panel given delay d is fully opaque at
    // d + 0.5 s.
    panel.GetComponent<CanvasGroup>().DOFade(1f, 0.5f).SetDelay(delay);
  }
}
