/*
 * Binds example cells: the label shows "index: data", and the background is red for even indices
 * and blue for odd ones.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;

public class ExCellBinding : ListViewCellBinding {
  protected override void OnBindCell(ListViewCell cell, int index, System.Object dataForCell) {
    ExListViewCell excell = cell as ExListViewCell;
    excell.ExText.text = index + ": " + dataForCell;
    if (index % 2 == 0) {
      excell.GetComponent<Image>().color = Color.red;
    }
    else {
      excell.GetComponent<Image>().color = Color.blue;
    }
  }
}
