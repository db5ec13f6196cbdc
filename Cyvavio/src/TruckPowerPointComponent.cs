/*
 * Each time it is enabled, tints the OverdriveImage and Text on this GameObject with the vehicle
 * colour for the static sVehicleID. While the id is still -1 it uses magenta and logs a debug
 * message. The id is shared by every instance, so it must be set before any of them is enabled.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine.UI;


public class TruckPowerPointComponent : MonoBehaviour {

  public static int sVehicleID = -1;

  private void OnEnable() {

    Image image = GetComponent<OverdriveImage>();
    Text text = GetComponent<Text>();

    Color skinColor = Color.magenta;
    if (sVehicleID != -1) {
      skinColor = ColorHelper.VehicleColor((byte)sVehicleID);
    } else {
      DAS.Debug(this.ToString() + ".OnEnable", "sVehicleID not set on GO: " + gameObject.name);
    }

    if (image != null) {
      image.color = skinColor;
    }
    if (text != null) {
      text.color = skinColor;
    }
  }
}
