/*
 * Offers a player who has a local guest profile the choice of carrying that profile into a new
 * account or starting afresh. ViewDidLoad fills the screen from the local profile, shows its
 * avatar beside a default one built from fixed values, and wires the two buttons. Both buttons
 * lead to the same CreateAccount_Push segue. They differ only in what they write into the account
 * service's shared creation data, which later screens read.
 */
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class AccountNewOrExisting_ViewController : ViewController
{
  [SerializeField]
  private OverdriveButton UseExistingButton;
  [SerializeField]
  private OverdriveButton NewAccountButton;
  [SerializeField]
  private Text DescriptionText;
  [SerializeField]
  private OverdriveText CurrentDriverName;
  [SerializeField]
  private AvatarPaperDollController _CurrentPaperDoll;
  [SerializeField]
  private AvatarPaperDollController _NewDefaultPaperDoll;

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();
    this._CurrentPaperDoll.ConfigureAvatar(ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData(), AvatarPaperDollController.AvatarRigType.FullBody);
    this._NewDefaultPaperDoll.ConfigureAvatar(new AvatarPaperDoll(28, 3, 3, 1, 1, 15, 15), AvatarPaperDollController.AvatarRigType.FullBody);
    // The local profile's name is passed as the format argument to the localized description and
    // to the existing-account button label.
    this.DescriptionText.text = string.Format(Localization.Get("account.newOrExistingScreen.descriptionText"), ApplicationServices.ProfileService.GetLocalProfile().GetName());
    this.CurrentDriverName.text = ApplicationServices.ProfileService.GetLocalProfile().GetName();
    this.UseExistingButton.TextLabel = string.Format(Localization.Get("account.newOrExistingScreen.useGuestButtonText"), ApplicationServices.ProfileService.GetLocalProfile().GetName());
    this.UseExistingButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.UseExistingButtonPressed));
    this.NewAccountButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.NewAccountButtonPressed));
  }

  protected override void UnregisterCallbacks()
  {
    // RemoveAllListeners drops the two click listeners added in ViewDidLoad.
    this.UseExistingButton.onClick.RemoveAllListeners();
    this.NewAccountButton.onClick.RemoveAllListeners();
  }

  private void UseExistingButtonPressed()
  {
    AccountCreationData accountCreationData = ApplicationServices.AccountService.GetCurrentAccountCreationData();
    AccountData currentAccount = ApplicationServices.AccountService.GetCurrentAccount();
    ProfileData localProfile = ApplicationServices.ProfileService.GetLocalProfile();
    // ClearData runs first; setting the fields before it would let it wipe them.
    accountCreationData.ClearData();
    accountCreationData.ProfileId = currentAccount.ProfileId;
    accountCreationData.DriverName = localProfile.GetName();
    // migrateGuestAccount set to true, together with the current account's ProfileId and the
    // profile's name, marks the creation as a carry-over of the guest profile.
    accountCreationData.migrateGuestAccount = true;
    this.PerformSegueWithIdentifier("CreateAccount_Push");
  }

  private void NewAccountButtonPressed()
  {
    // Clearing and setting migrateGuestAccount to false drops any profile id or name left from an
    // earlier choice, so the account starts empty.
    ApplicationServices.AccountService.GetCurrentAccountCreationData().ClearData();
    ApplicationServices.AccountService.GetCurrentAccountCreationData().migrateGuestAccount = false;
    this.PerformSegueWithIdentifier("CreateAccount_Push");
  }
}
