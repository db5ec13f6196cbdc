/*
 * Fills one saved-account row from the list's data source and sends presses on that row to
 * DidPressCellAction with that account's user id. The account name is shown in upper case, and the
 * stored guest name is replaced by its localized label.
 */
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using System;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;

public class AccountSavedAccountList_CellBinding : ListViewCellBinding
{
  public Action<string> DidPressCellAction;

  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    AccountSavedAccountList_ItemCell savedAccountListItemCell = (AccountSavedAccountList_ItemCell) listCell;
    SavedAccount savedAccount = (SavedAccount) this._DataSource.ObjectAtIndexPath(indexPath);
    string driverName = savedAccount.accountName;
    // The match ignores case, so "guest" and "Guest" both show the localized guest label.
    if (driverName.ToUpper() == "GUEST")
      driverName = Localization.Get("username.guest");
    savedAccountListItemCell.DriverName.text = driverName.ToUpper();
    savedAccountListItemCell.DriverCoins.text = savedAccount.coins.ToString();
    // Old listeners are removed first; a cell bound again would otherwise keep them and report
    // several accounts for one press.
    savedAccountListItemCell.CellButton.onClick.RemoveAllListeners();
    savedAccountListItemCell.CellButton.onClick.AddListener(() =>
    {
      // The action is read when the row is pressed, not when it is bound, and nothing happens
      // while it is unset.
      if (this.DidPressCellAction == null)
        return;
      this.DidPressCellAction(savedAccount.userId);
    });
  }
}
