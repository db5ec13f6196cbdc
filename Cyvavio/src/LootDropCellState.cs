/// <summary>
/// How a loot drop cell shows its drop: not yet earned, a loot box to open, or a plinko drop.
/// Written from its callers (LootDropCell and the loot drop screens).
/// </summary>
public enum LootDropCellState {
  Unearned,
  Lootbox,
  Plinko
}
