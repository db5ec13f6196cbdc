/*
 * Cell holding references to one tab's button, label and banner image.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class TabBar_ItemCell : ListViewCell
{
  ///   Visuals
  public OverdriveButton    TabButton;
  public Text     TabText;
  public OverdriveImage     BannerImage;
}
