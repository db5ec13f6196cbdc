/*
 * Holds references to the name text, image and button that make up one cell of the daily avatar
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.Core.UI;

public class AvatarDailyListCell : ListViewCell {
  public Text itemName;
  public OverdriveImage itemImage;
  public OverdriveButton cellButton;
}
