/*
 * Exposes the Scores list to a list view, with ForceUpdate telling the view to reload after Scores
 * changes. Scores must be assigned before the view asks for items.
 */
using UnityEngine;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class ScoreboardListDataSource : DataSource
{

  public List<ScoreData> Scores;

  /// <summary>
  /// Every section reports the same count, the size of Scores.
  /// </summary>
  public override uint NumberOfItems(uint section)
  {
    return (uint)Scores.Count;
  }

  public override object ObjectAtIndexPath(IndexPath indexPath)
  {
    ScoreData score = Scores[(int)indexPath.Item];
    return score;
  }

  public void ForceUpdate()
  {
    DataDidUpdate();
  }

}
