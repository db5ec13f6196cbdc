using QualeLia;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds plus and minus buttons; the controller wires them per cell.
/// </summary>
public class ItemUpgradeListStepperCell : ItemUpgradeListCell {

  [SerializeField]
  private Button m_IncrementButton;

  [SerializeField]
  private Button m_DecrementButton;

  public Button IncrementButton { get { return m_IncrementButton; } }
  public Button DecrementButton { get { return m_DecrementButton; } }

  public delegate void DidPressButton();

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }
}
