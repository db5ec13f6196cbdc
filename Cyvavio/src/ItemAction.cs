/// <summary>
/// What the action button of an item detail modal does for the shown item: nothing, buy it,
/// equip it, or go to the garage. ItemDetailModal_VC, sb_CardDetail_Modal and the shop and garage
/// screens use it.
/// </summary>
public enum ItemAction {
  None,
  Buy,
  Equip,
  Garage
}
