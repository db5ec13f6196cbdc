/*
 * Drives the progression panel of the results flow: player name, rank, stars, coins, avatar,
 * vehicle art and level, plus fading upgrade panels for level, rank, stars and points. On each
 * transition in, the avatar is refreshed and Initialize resets the panel. That reset hides the
 * vehicle views and makes the logo, every upgrade panel and the six loot images fully transparent.
 * ApplyProfile can show either a pre-results snapshot or the live local profile. The Animate*
 * methods fade panels in after given delays, and the coroutines refresh rank and vehicle level
 * from the live profile once a tween or a wait ends. Several methods also post UI sounds or DAS
 * analytics events.
 */
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Bridge;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Cyvavio;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public partial class sb_Progression_View : View
{
    [SerializeField]
    public Cyvavio.UI.OverdriveButton ProfileButton;

    [SerializeField]
    public Cyvavio.UI.OverdriveButton GarageButton;

    [SerializeField]
    public Cyvavio.UI.OverdriveButton TracksButton;

    [SerializeField]
    private Text _PlayerNameText;

    [SerializeField]
    private Text _RankText;

    [SerializeField]
    private Text _StarsText;

    [SerializeField]
    private Text _PointsText;

    [SerializeField]
    private AvatarPaperDollController _PlayerAvatar;

    [SerializeField]
    private OverdriveImage _VehicleLogoImage;

    [SerializeField]
    private OverdriveImage _VehicleImage;

    [SerializeField]
    private OverdriveImage _ProfileButtonBackground;

    [SerializeField]
    private OverdriveImage _ProfileButtonForeground;

    [SerializeField]
    private GameObject _AvatarImages;

    [SerializeField]
    private GameObject _LevelUpgradePanel;

    [SerializeField]
    private VehicleLevelView _VehicleLevelView;

    [SerializeField]
    private GameObject _RankUpgradePanel;

    [SerializeField]
    private OverdriveImage _RankUpgradeImage;

    [SerializeField]
    private Text _RankUpgradeText;

    [SerializeField]
    private GameObject _StarsUpgradePanel;

    [SerializeField]
    private OverdriveImage _StarsUpgradeImage;

    [SerializeField]
    private Text _StarsUpgradeText;

    [SerializeField]
    private GameObject _PointsUpgradePanel;

    [SerializeField]
    private OverdriveImage _PointsUpgradeImage;

    [SerializeField]
    private Text _PointsUpgradeText;

    [SerializeField]
    private OverdriveImage _ProfileLootImage1;

    [SerializeField]
    private OverdriveImage _ProfileLootImage2;

    [SerializeField]
    private OverdriveImage _ProfileLootImage3;

    [SerializeField]
    private Material _DisabledMaterial;

    /// <summary>
    /// Screen-relative coordinates computed in Initialize from the current screen size.
    /// </summary>
    private float _ProfileX;

    private float _ProfileY;

    [SerializeField]
    private OverdriveImage _GarageLootImage1;

    [SerializeField]
    private OverdriveImage _GarageLootImage2;

    [SerializeField]
    private OverdriveImage _GarageLootImage3;

    private float _GarageX;

    private float _GarageY;

    /// <summary>
    /// Read-only access to the serialized level view, which Initialize hides and ShowVehicle shows
    /// again.
    /// </summary>
    public VehicleLevelView VehicleLevelView
    {
        get
        {
            return _VehicleLevelView;
        }
    }

    protected override void WillTransitionIn()
    {
        UpdateAvatar();
        Initialize();
    }

    /// <summary>
    /// Configures the torso rig from the local profile's paper-doll data, then flips it.
    /// WillTransitionIn and both ApplyProfile overloads call this, so the avatar follows the
    /// current profile.
    /// </summary>
    public void UpdateAvatar()
    {
        ProfileData localProfile = ApplicationServices.ProfileService.GetLocalProfile();
        _PlayerAvatar.ConfigureAvatar(localProfile.GetAvatarPaperDollData(), AvatarPaperDollController.AvatarRigType.Torso);
        _PlayerAvatar.Flip();
    }

    /// <summary>
    /// Greys out the profile area: the button stops taking input, and its background, foreground
    /// and every OverdriveImage under _AvatarImages get _DisabledMaterial with _Opacity set to 1.
    /// </summary>
    public void DisableProfileButton()
    {
        ProfileButton.interactable = false;
        _ProfileButtonBackground.material = _DisabledMaterial;
        _ProfileButtonBackground.material.SetFloat("_Opacity", 1);
        _ProfileButtonForeground.material = _DisabledMaterial;
        _ProfileButtonForeground.material.SetFloat("_Opacity", 1);


        OverdriveImage[] itemImages = _AvatarImages.GetComponentsInChildren<OverdriveImage>();
        for (int i = 0; i < itemImages.Length; ++i)
        {
            itemImages[i].material = _DisabledMaterial;
            itemImages[i].material.SetFloat("_Opacity", 1);
        }
    }


    private void Initialize()
    {
        // Moving this view to first sibling makes it draw behind its sibling UI elements.
        transform.SetAsFirstSibling();
        _VehicleLevelView.gameObject.SetActive(false);
        _VehicleImage.gameObject.SetActive(false);
        // Fractions of the current screen size: on a 1920x1080 screen the profile point is (288,
        // 324) and the garage point is (288, 216).
        _ProfileX = 0.15f * Screen.width;
        _ProfileY = 0.3f * Screen.height;

        _GarageX = 0.15f * Screen.width;
        _GarageY = 0.2f * Screen.height;

        // A zero-duration DOFade sets alpha to 0 immediately, so these elements start invisible
        // but stay active, ready to be faded in later.
        _VehicleLogoImage.DOFade(0, 0);
        _LevelUpgradePanel.GetComponent<CanvasGroup>().DOFade(0, 0);
        _RankUpgradePanel.GetComponent<CanvasGroup>().DOFade(0, 0);
        _StarsUpgradePanel.GetComponent<CanvasGroup>().DOFade(0, 0);
        _PointsUpgradePanel.GetComponent<CanvasGroup>().DOFade(0, 0);

        // The loot images are activated here but made transparent just below, so they stay
        // invisible until something fades them in.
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

    /// <summary>
    /// Logs the rank read from the local profile, so the profile must already hold the upgraded
    /// rank. This panel fades in at the given delay without the 1.5 s offset the stars and points
    /// panels use.
    /// </summary>
    public void AnimateRankUpgrade(float delay)
    {
        _RankUpgradeText.text = Localization.Get("general.rankUp");

        ProfileData newData = ApplicationServices.ProfileService.GetLocalProfile();

        DAS.Event("game.end.driver_rank_up", string.Format("{0}", newData.GetRank()));

        AnimateUpgradePanel(_RankUpgradePanel, delay);

    }

    /// <summary>
    /// Staggered timing: with delay 2, the star sound plays at 3 s and the panel fades in from 3.5
    /// s to 4 s. The analytics event logs the star count from the live profile, not delta.
    /// </summary>
    public void AnimateStarsUpgrade(uint delta, float delay)
    {
        _StarsUpgradeText.text = string.Format("{0}: +{1}", Localization.Get("general.stars"), delta);
        AnimateUpgradePanel(_StarsUpgradePanel, delay + 1.5f);

        DOVirtual.DelayedCall(delay + 1f, delegate
        {
            GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Playerstarsadd);
        });

        ProfileData newData = ApplicationServices.ProfileService.GetLocalProfile();

        DAS.Event("game.end.star_count", string.Format("{0}", newData.GetStarCount()));
    }

    /// <summary>
    /// With delta 50, the text reads the localized "points" label followed by ": +50", and the
    /// panel starts fading 1.5 s after delay.
    /// </summary>
    public void AnimatePointsUpgrade(uint delta, float delay)
    {
        _PointsUpgradeText.text = string.Format("{0}: +{1}", Localization.Get("general.points"), delta);
        AnimateUpgradePanel(_PointsUpgradePanel, delay + 1.5f);
    }

    /// <summary>
    /// Fills the header from the live profile, with stars shown as "current / max" and points taken
    /// from Coins. It does not touch the vehicle level view.
    /// </summary>
    public void ApplyProfile(ProfileData profile)
    {
        _PlayerNameText.text = profile.GetName();
        _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), profile.GetRank());
        _StarsText.text = profile.GetStarCount() + " / " + profile.GetMaxStarCount();
        _PointsText.text = profile.Coins.ToString();

        UpdateAvatar();
    }

    /// <summary>
    /// Shows the values captured before the results were applied, so the panel can start from the
    /// old state. Unlike the live overload, it also sets the vehicle level from the snapshot.
    /// </summary>
    public void ApplyProfile(PreResultsProfileValues prevProfile)
    {
        _PlayerNameText.text = prevProfile.name;
        _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), prevProfile.rank);
        _StarsText.text = prevProfile.currStars + " / " + prevProfile.maxStars;
        _PointsText.text = prevProfile.coins.ToString();

        _VehicleLevelView.SetVehicleLevel(prevProfile);

        UpdateAvatar();
    }

    /// <summary>
    /// Refreshes the rank from the live profile, then sets the small right-facing vehicle image and
    /// logo sprites by the vehicle's model id.
    /// </summary>
    public void ApplyVehicle(Cyvavio.Models.Vehicle vehicle)
    {
        ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
        _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), profile.GetRank());
        _VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(vehicle.ModelId, VehicleImageType.Right, VehicleImageSize.Small));
        _VehicleLogoImage.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(vehicle.ModelId));

    }

    /// <summary>
    /// Same sprite lookup as ApplyVehicle, but by a raw type id and without touching the rank text.
    /// </summary>
    public void ApplyVehicleTypeId(byte vehicleTypeId)
    {
        _VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(vehicleTypeId, VehicleImageType.Right, VehicleImageSize.Small));
        _VehicleLogoImage.SetSpriteFromKey(MetaGameServices.GetVehicleLogoResourceKey(vehicleTypeId));
    }

    /// <summary>
    /// Undoes Initialize for the vehicle views: it activates the views, enables the logo and
    /// restores its alpha to 1 at once.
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
    /// Waits for the given tween to complete, then replaces any snapshot values with the live local
    /// profile.
    /// </summary>
    private IEnumerator ProfileTweenEnd(Tweener tween)
    {
        yield return tween.WaitForCompletion();

        ProfileData newData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
        ApplyProfile(newData);


    }

    /// <summary>
    /// After the tween completes, shows the live rank and the level of the local lobby player's
    /// vehicle model.
    /// </summary>
    private IEnumerator VehicleTweenEnd(Tweener tween)
    {
        yield return tween.WaitForCompletion();

        ProfileData newData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();

        _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), newData.GetRank());
        byte vehicleTypeId = 0;
        vehicleTypeId = SceneDirector.Instance.Context.Lobby.LocalPlayer.Vehicle.ModelId;
        _VehicleLevelView.SetVehicleLevel(newData, vehicleTypeId);

    }

    /// <summary>
    /// Same refresh as VehicleTweenEnd but after a fixed wait. It then logs the new vehicle level,
    /// with the model id passed under "$data".
    /// </summary>
    private IEnumerator VehicleXpUpgrade(float delay)
    {
        yield return new WaitForSeconds(delay);

        ProfileData newData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();

        _RankText.text = string.Format("{0} {1}", Localization.Get("general.rank"), newData.GetRank());
        byte vehicleTypeId = 0;
        vehicleTypeId = SceneDirector.Instance.Context.Lobby.LocalPlayer.Vehicle.ModelId;
        _VehicleLevelView.SetVehicleLevel(newData, vehicleTypeId);

        {
            DAS.Event("game.end.vehicle_type_level_up", string.Format("{0}", newData.GetVehicleLevel(vehicleTypeId)),
                new Dictionary<string, string>
                {
                    { "$data", string.Format("{0}", vehicleTypeId) }
                }
            );
        }
    }

    /// <summary>
    /// Static helpers that each post a single UI sound event.
    /// </summary>
    private static void LevelUpSFX()
    {
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Carlevelup);
    }

    private static void PointsCountSFX()
    {
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Swish);
    }

    private static void RankSFX()
    {
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Playerrankup);
    }

  /// <summary>
  /// Fades in an upgrade panel (Initialize left it transparent) once the delay has passed; it
  /// stays shown with the rest of the overlay.
  /// </summary>
  void AnimateUpgradePanel(GameObject panel, float delay)
  {
    // A 0.5 s fade starting after the delay: with delay 3.5, the panel is fully opaque at 4 s.
    panel.GetComponent<CanvasGroup>().DOFade(1f, 0.5f).SetDelay(delay);
  }
}
