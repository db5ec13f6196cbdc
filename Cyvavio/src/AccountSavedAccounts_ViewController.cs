/*
 * Lists the driver accounts saved on the device and switches to one when its row is pressed.
 * ViewDidLoad asks the account service for saved drivers, and the reply fills the data source and
 * reloads the list. A press logs in by user id. The account-data update and then the profile
 * update follow in turn before the screen pops with DriverSwitch_Sucess_Pop.
 */
using Cyvavio;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using System.Collections.Generic;
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class AccountSavedAccounts_ViewController : ViewController
{
  public ListView savedAccountsListView;
  public AccountSavedAccountList_DataSource dataSource;
  [SerializeField]
  public GameObject SpinnerPanel;

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();
    ApplicationServices.AccountService.GetSavedDrivers();
    ApplicationServices.AccountService.OnSavedAccountsCallback += new System.Action<SavedAccount[]>(this.HandleOnSavedAccountsCallback);
  }

  protected override void UnregisterCallbacks()
  {
    // All three handlers are removed even if they were never added; removing a delegate that is
    // not subscribed leaves the event unchanged.
    ApplicationServices.AccountService.OnSavedAccountsCallback -= new System.Action<SavedAccount[]>(this.HandleOnSavedAccountsCallback);
    ApplicationServices.AccountService.OnAccountDataUpdated -= new System.Action(this.HandleOnAccountDataUpdated);
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= new System.Action(this.HandleOnProfileUpdated);
  }

  private void HandleOnSavedAccountsCallback(SavedAccount[] savedAccounts)
  {
    // The reply replaces the whole list with a copy of the array, so rows from an earlier reply do
    // not remain.
    this.dataSource.SavedAccounts = new List<SavedAccount>(savedAccounts);
    this.ReloadList();
  }

  private void ReloadList()
  {
    // The press action is set on the binding after ReloadData. Cells read it only when pressed, so
    // it is in place before any press can happen.
    this.savedAccountsListView.ReloadData();
    (this.savedAccountsListView.CellBinding as AccountSavedAccountList_CellBinding).DidPressCellAction = accountId =>
    {
      // The handler is subscribed before the login request so the account-data update caused by
      // this login is caught.
      ApplicationServices.AccountService.OnAccountDataUpdated += new System.Action(this.HandleOnAccountDataUpdated);
      ApplicationServices.AccountService.LoginWithUserId(accountId);
      this.SpinnerPanel.gameObject.SetActive(true);
      if (this.NavigationController != null && this.NavigationController.NavigationBar != null)
        this.NavigationController.NavigationBar.BackButtonHidden = true;
    };
  }

  private void HandleOnAccountDataUpdated()
  {
    // Removing and then adding keeps exactly one profile subscription, however many account-data
    // updates arrive.
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= new System.Action(this.HandleOnProfileUpdated);
    ApplicationServices.ProfileService.OnLocalProfileUpdated += new System.Action(this.HandleOnProfileUpdated);
    ApplicationServices.ProfileService.RequestProfileData();
  }

  private void HandleOnProfileUpdated()
  {
    // The spinner and back button shown by the row press are restored before the pop.
    this.SpinnerPanel.gameObject.SetActive(false);
    if (this.NavigationController != null && this.NavigationController.NavigationBar != null)
      this.NavigationController.NavigationBar.BackButtonHidden = false;
    GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Select_Secondary);
    this.PerformSegueWithIdentifier("DriverSwitch_Sucess_Pop");
  }
}
