using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

using UnityEngine;

public class DebugTab_CellBinding : TabViewCellBinding {
  public override void OnBindTabViewCell(TabViewCell cell, IndexPath indexPath) {

    // Assumes every cell this binding receives is a DebugTab_Cell and every data object is a
    // GameObject; other types throw on the cast.
    var debugCell = (DebugTab_Cell)cell;

    var debugView = (GameObject)_DataSource.ObjectAtIndexPath(indexPath);
    debugCell.DebugView = debugView;

    // Binds a new copy of the prefab under the cell, while DebugView keeps the prefab itself.
    var view = GameObject.Instantiate(debugView);

    // Set the GameObject as the child of the corresponding cell.
    view.transform.SetParent(debugCell.transform);

    var rectTransform = view.transform as RectTransform;

    // The prefab must carry an ODDPage component, or LoadInfo is called on null.
    var page = view.GetComponent<ODDPage>();
    page.LoadInfo(new DevInfo(Context));

    // Insets the page 150 units from the bottom and 200 from the top of the cell.
    rectTransform.offsetMin = new Vector2(0f, 150f);
    rectTransform.offsetMax = new Vector2(0f, -200f);

    // This left a view that didn't scale correctly 
    // downstream -- explicitly setting scale to 1
    view.transform.localScale = new Vector3(1f, 1f, 1f);
  }

}
