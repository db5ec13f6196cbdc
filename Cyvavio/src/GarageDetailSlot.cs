/*
 * Shows one label in a garage slot with a button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageDetailSlot : MonoBehaviour {

  [SerializeField]
  private Text ItemText;

  public Button SlotButton;

  public void Setup(string label) {
    ItemText.text = label;
  }
}
