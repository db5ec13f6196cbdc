using QualeLia;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds one whole-cell button that the controller wires per cell.
/// </summary>
public class SelectableItemUpgradeListCell : ItemUpgradeListCell {

  [SerializeField]
  private Button m_CellButton;

  public Button CellButton {get{return m_CellButton;}}

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }
}
