/*
 * Interface that a list view queries for its row count and for the cell of each row.
 */
namespace QualeLia 
{
	using UnityEngine;
	
	public interface QualeLiaViewDataSource 
    {
		int GetNumberOfRowsForListView(QualeLiaView listView);
		QualeLiaViewCell GetCellForRowInListView(QualeLiaView listView, int row);
	}
}
