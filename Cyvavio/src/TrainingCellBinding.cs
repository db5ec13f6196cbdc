/*
 * Binds training list cells. Each bound cell is initialized from the data source item at its index
 * path, cast to TrainingData. Its button then raises DidSelectItemCell with that item and path,
 * and unbinding clears the button's listeners.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyvavio.Core.UI;

public class TrainingCellBinding : ListViewCellBinding
{
  
	public event Action<object,IndexPath> DidSelectItemCell;

  public IndexPath SelectedIndex = new IndexPath(0,0);

  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    var selectedTraining = _DataSource.ObjectAtIndexPath(indexPath);
    if(selectedTraining == null)
    {
      DAS.Error("TrainingCellBinding.OnBindListViewCell", "Failed to get training at index.  Item is null.");
      return;
    }
    
    //Grab Cell References
    TrainingModuleCell cell = listCell as TrainingModuleCell;
    // If the cell is not a TrainingModuleCell, the cast yields null and the InitializeView call
    // below throws.
    TrainingData data = selectedTraining as TrainingData;
    IndexPath pathCell = indexPath;
    cell.InitializeView(data);

    //Handle Clicks
    cell.Button.onClick.AddListener(()=>{ if(DidSelectItemCell != null) DidSelectItemCell(selectedTraining, pathCell); });

  }

  /// <summary>
  /// Binding adds a click listener every time, so clearing them here keeps a reused cell from
  /// firing one handler per earlier binding.
  /// </summary>
  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    var cell = listCell as TrainingModuleCell;

    if(cell != null && cell.Button != null)
      cell.Button.onClick.RemoveAllListeners();
  }
}
