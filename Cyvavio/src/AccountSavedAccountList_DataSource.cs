/*
 * Serves the saved accounts as one flat list. The section number is ignored, and an item index
 * past the end of the list makes the List indexer throw.
 */
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using System.Collections.Generic;
using Cyvavio.Core.UI;

public class AccountSavedAccountList_DataSource : DataSource
{
  public List<SavedAccount> SavedAccounts = new List<SavedAccount>();

  public override uint NumberOfItems(uint section)
  {
    return (uint) this.SavedAccounts.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    int index = (int) indexPath.Item;
    return this.SavedAccounts[index];
  }
}
