/*
 * Lets the player pick one of two fixed avatar presets. Each button is wired when the view begins
 * transitioning in. Its handler stores that preset in the profile service, requests a profile
 * save, then pops this screen.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio;

public class sb_AvatarSelect_ViewController : ViewController {

  [SerializeField]
  private OverdriveButton _MaleButton;

  [SerializeField]
  private OverdriveButton _FemaleButton;

  /// <summary>
  /// The two presets differ only in their first argument (2 here, 1 for the female preset). All
  /// other parts are the same.
  /// </summary>
  private AvatarPaperDoll _MaleAvatarPaperDoll = new AvatarPaperDoll(
    (ushort)2, // _AvatarId
    (ushort)0, // _Hair 
    (ushort)1, // _Eyes 
    (ushort)0, // _Eyebrows 
    (ushort)0, // _Mouth 
    (ushort)0, // _Clothing 
    (ushort)0 // _Accessories
    );

  private AvatarPaperDoll _FemaleAvatarPaperDoll = new AvatarPaperDoll(
    (ushort)1, // _AvatarId
    (ushort)0, // _Hair 
    (ushort)1, // _Eyes 
    (ushort)0, // _Eyebrows 
    (ushort)0, // _Mouth 
    (ushort)0, // _Clothing 
    (ushort)0 // _Accessories
    );

  protected override void WillTransitionIn() {
    _MaleButton.onClick.AddListener(OnMaleButton);
    _FemaleButton.onClick.AddListener(OnFemaleButton);
  }

  private void OnMaleButton() {
    // The doll is set before the save request, so the request follows the profile change.
    ApplicationServices.ProfileService.SetAvatarPaperDoll(_MaleAvatarPaperDoll);
    ApplicationServices.ProfileService.SendRequestSaveProfile();
    NavigationController.Pop();
  }

  private void OnFemaleButton() {
    ApplicationServices.ProfileService.SetAvatarPaperDoll(_FemaleAvatarPaperDoll);
    ApplicationServices.ProfileService.SendRequestSaveProfile();
    NavigationController.Pop();
  }
}
