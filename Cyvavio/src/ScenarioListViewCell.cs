/*
 * Holds the inspector-assigned delete button, row button and name label for one scenario row.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class ScenarioListViewCell : ListViewCell {

  [SerializeField]
  public Button DeleteButton;

  [SerializeField]
  public Button CellButton;

  [SerializeField]
  public Text ScenarioText;
}
