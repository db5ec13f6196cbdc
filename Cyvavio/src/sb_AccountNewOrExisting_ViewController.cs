/*
 * Lets the player choose between turning the current local guest profile into an account or
 * starting a new one. On entry it shows the profile's avatar and name next to a default avatar,
 * and it formats the description and button text with that name. Either choice clears the shared
 * account creation data, records whether the guest account is to be migrated, and moves on to the
 * name check screen.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Localization = Cyvavio.Core.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;
using UI = Cyvavio.UI;
using Object = UnityEngine.Object;
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;


public class sb_AccountNewOrExisting_ViewController : ViewController
{

  [SerializeField] private UI.OverdriveButton UseExistingButton;

  [SerializeField] private UI.OverdriveButton NewAccountButton;

  [SerializeField] private Text DescriptionText;

  [SerializeField] private UI.OverdriveText CurrentDriverName;

  [SerializeField] private AvatarPaperDollController _CurrentPaperDoll;

  [SerializeField] private AvatarPaperDollController _NewDefaultPaperDoll;

  protected override void WillTransitionIn()
  {
    _CurrentPaperDoll.ConfigureAvatar(
      ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData(),
      AvatarPaperDollController.AvatarRigType.FullBody);
    // The second doll is built from fixed constructor values, so the new-account side always shows
    // the same default avatar.
    _NewDefaultPaperDoll.ConfigureAvatar(
      new AvatarPaperDoll(2, 3, 3, 1, 1, 15, 15),
      AvatarPaperDollController.AvatarRigType.FullBody);
    DescriptionText.text = string.Format(
      Localization.Get("account.newOrExistingScreen.descriptionText"),
      ApplicationServices.ProfileService.GetLocalProfile().GetName());
    CurrentDriverName.text = ApplicationServices.ProfileService.GetLocalProfile().GetName();
    UseExistingButton.TextLabel = string.Format(
      Localization.Get("account.newOrExistingScreen.useGuestButtonText"),
      ApplicationServices.ProfileService.GetLocalProfile().GetName());
    // These listeners are removed with RemoveAllListeners in WillTransitionOut, so entering the
    // screen again does not stack duplicate handlers.
    UseExistingButton.onClick.AddListener(UseExistingButtonPressed);
    NewAccountButton.onClick.AddListener(NewAccountButtonPressed);
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
  }

  private void UnregisterCallbacks()
  {
    UseExistingButton.onClick.RemoveAllListeners();
    NewAccountButton.onClick.RemoveAllListeners();
  }

  private void UseExistingButtonPressed()
  {
    // Clearing first drops anything left from an earlier attempt, and then the guest's name is
    // preset as the driver name so the next screen can start from it.
    ApplicationServices.AccountService.GetCurrentAccountCreationData().ClearData();
    ApplicationServices.AccountService.GetCurrentAccountCreationData().DriverName =
      ApplicationServices.ProfileService.GetLocalProfile().GetName();
    ApplicationServices.AccountService.GetCurrentAccountCreationData().migrateGuestAccount = true;
    NavigationController.Segue("account_namecheck");
  }

  private void NewAccountButtonPressed()
  {
    ApplicationServices.AccountService.GetCurrentAccountCreationData().ClearData();
    // The flag is set explicitly after clearing, so it is false on this path.
    ApplicationServices.AccountService.GetCurrentAccountCreationData().migrateGuestAccount = false;
    NavigationController.Segue("account_namecheck");
  }
}
