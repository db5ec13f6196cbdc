/*
 * Shows one vehicle's id and type as text and exposes its toggle; setting IsSelected writes
 * Toggle.isOn, which runs the toggle's onValueChanged listeners when the state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SdkVehicleSelectionElement : MonoBehaviour {
  [SerializeField] private Text _IdText;
  [SerializeField] private Text _TypeText;
  [SerializeField] private Toggle _VehicleSelectionToggle;

  public string IdString { get { return _IdText.text; } set { _IdText.text = value; } }
  public string TypeString { get { return _TypeText.text; } set { _TypeText.text = value; } }
  public Toggle SelectionToggle { get { return _VehicleSelectionToggle; } }
  public bool IsSelected { get { return _VehicleSelectionToggle.isOn; } set { _VehicleSelectionToggle.isOn = value; } }
}
