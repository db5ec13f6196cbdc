/*
 * Holds the name label, coin label and tap button that the saved-account cell binding fills and
 * wires.
 */
using Cyvavio.UI;
using UnityEngine.UI;
using Cyvavio.Core.UI;

public class AccountSavedAccountList_ItemCell : ListViewCell
{
  public Text DriverName;
  public Text DriverCoins;
  public Button CellButton;
}
