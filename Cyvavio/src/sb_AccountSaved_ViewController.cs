/*
 * Lists the saved drivers returned by the account service and logs in as the one the user taps.
 * Entering the screen requests the saved drivers and subscribes for the reply. That reply replaces
 * the list view's data source and reloads the list. A tap subscribes to the account-data-updated
 * event, starts the login and blocks navigation with a spinner, and that event then unblocks the
 * screen and pops back to "profile_home".
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Localization = Cyvavio.Core.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using System.Collections.Generic;
using AudioE = Cyvavio.Audio;
using AudioMetaData = Cyvavio.AudioMetaData;
using Cyvavio.Core.UI;

public class sb_AccountSaved_ViewController : ViewController
{
  public ListView savedAccountsListView;

  public AccountSavedAccountList_DataSource dataSource;

  private sb_NavBar _Navbar;

  [SerializeField] public GameObject SpinnerPanel;

  protected override void WillTransitionIn()
  {
    // Null if the foreground view's "navbar" subview is not an sb_NavBar.
    _Navbar = NavigationController.ForegroundView.GetSubview("navbar") as
                sb_NavBar;
    RegisterCallbacks();
  }

  protected override void WillTransitionOut()
  {
    UnregisterCallbacks();
  }

  private void RegisterCallbacks()
  {
    ApplicationServices.AccountService.GetSavedDrivers();
    ApplicationServices.AccountService.OnSavedAccountsCallback += HandleOnSavedAccountsCallback;
  }

  private void UnregisterCallbacks()
  {
    ApplicationServices.AccountService.OnSavedAccountsCallback -= HandleOnSavedAccountsCallback;
    ApplicationServices.AccountService.OnAccountDataUpdated -= HandleOnAccountDataUpdated;
  }

  private void HandleOnSavedAccountsCallback(SavedAccount[] savedAccounts)
  {
    // The list becomes a new copy of the reply array and replaces any earlier list.
    dataSource.SavedAccounts = new List<SavedAccount>(savedAccounts);

    ReloadList();
  }

  private void ReloadList()
  {
    savedAccountsListView.ReloadData();
    var cellBinding =
      savedAccountsListView.CellBinding as AccountSavedAccountList_CellBinding;
    // The press action is set again after each reload, on whatever binding the list view holds at
    // that time.
    cellBinding.DidPressCellAction = (accountId) =>
    {
      // The update handler is subscribed only after a driver is tapped; UnregisterCallbacks
      // removes it on leaving whether or not a tap happened.
      ApplicationServices.AccountService.OnAccountDataUpdated +=
          HandleOnAccountDataUpdated;
      ApplicationServices.AccountService.LoginWithUserId(accountId);
      SpinnerPanel.gameObject.SetActive(true);
      // Hiding the back button keeps the user on this screen while the login is pending.
      _Navbar.HideBackButton();
    };
  }

  private void HandleOnAccountDataUpdated()
  {
    SpinnerPanel.gameObject.SetActive(false);
    _Navbar.ShowBackButton();
    AudioE.GameAudioClient.PostUIEvent(
      AudioMetaData.GameEvent.GenericEvent.
      Play__Sfx_Ui__Select_Secondary);
    NavigationController.Pop("profile_home");
  }
}
