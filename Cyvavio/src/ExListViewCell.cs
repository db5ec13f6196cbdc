/*
 * Example list cell that exposes a Text and an Image for bindings.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;
public class ExListViewCell : ListViewCell{
  public Text ExText;

  public Image ExImage;
}
