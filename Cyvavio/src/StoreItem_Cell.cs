/*
 * Holds the widgets of one store row. The binding sets their text, sprites, visibility and height
 * on every bind and adds click listeners each time, so the three buttons rely on unbind clearing
 * them.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// View slots for a single catalogue row, assigned in the inspector and filled by
/// StoreItem_CellBinding.
/// </summary>
public class StoreItem_Cell : ListViewCell
{
  [SerializeField]
  public Text ItemNameText;

  [SerializeField]
  public Text ItemSalePriceText;

  [SerializeField]
  public Text ItemStrikethroughPriceText;

  [SerializeField]
  public Text ItemRegularPriceText;

  /// <summary>
  /// The binding turns on just one of this and RegularPriceGameObject, picked by the item's onSale
  /// flag.
  /// </summary>
  [SerializeField]
  public GameObject SalePriceGameObject;

  [SerializeField]
  public GameObject RegularPriceGameObject;

  [SerializeField]
  public Text DescriptionText;

  [SerializeField]
  public Text BulletsPointsText;

  [SerializeField]
  public Text BonusText;

  [SerializeField]
  public OverdriveButton VirtualRewardsButton;

  [SerializeField]
  public OverdriveImage VirtualRewardsImage;

  [SerializeField]
  public OverdriveImage ItemImage;

  [SerializeField]
  public OverdriveButton AddToCartButton;

  [SerializeField]
  public OverdriveButton ApplePayButton;

  [SerializeField]
  public LayoutElement LayoutElement;
}
