/*
 * Holds the open button, title text and crate image that a loot binding fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootStash_LootCell : Cyvavio.Core.UI.ListViewCell {
  public Cyvavio.UI.OverdriveButton OpenButton;
  public Text TitleText;
  public OverdriveImage LootBoxImage;
}
