/// <summary>
/// How a loot drop cell shows its drop: not yet earned, a loot box to open, or a plinko drop.
/// LootDropCell and the loot drop screens use it.
/// </summary>
public enum LootDropCellState {
  Unearned,
  Lootbox,
  Plinko
}
