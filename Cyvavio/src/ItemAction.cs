/// <summary>
/// What the action button of an item detail modal does for the shown item: nothing, buy it,
/// equip it, or go to the garage. Written from its callers (ItemDetailModal_VC, sb_CardDetail_Modal,
/// the shop and garage screens).
/// </summary>
public enum ItemAction {
  None,
  Buy,
  Equip,
  Garage
}
