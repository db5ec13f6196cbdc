/*
 * Holds the UI references for one cart row, which CartSummary_CellBinding fills and wires.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class CartSummary_ItemCell : ListViewCell
{
  [SerializeField]
  public Text NameText;

  [SerializeField]
  public Text PriceText;

  [SerializeField]
  public OverdriveButton RemoveButton;

  [SerializeField]
  public OverdriveButton AddButton;

  [SerializeField]
  public Text QuantityText;

  public bool IsExpanded;
}
