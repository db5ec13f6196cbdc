/*
 * Fills one row of a vehicle list: each setter writes one value into its linked UI element, and
 * the vehicle image stays hidden until setVehicleImage gets a key the resource cache knows.
 */
using UnityEngine;
using UnityEngine.UI;


public class CarPoolCell : MonoBehaviour {

	public OverdriveImage _vehicleImage;
	public Text		_identifierLabel;
	public Text		_nameLabel;
	public Text		_statusLabel;
	public Text		_rssiLabel;
	public OverdriveImage _bgImage;
  public Button _button;
  public Slider _progressBar;
	
	private void Awake() 
	{
    // Hidden from the start, so a row whose key is never found shows no picture at all.
    _vehicleImage.color = Color.clear;
	}
	
	public void setName(string name)
	{
    if (name != null) {
      _nameLabel.text = name.ToUpper();
    }else{
      // A null name falls back to a fixed label instead of leaving the text empty.
      _nameLabel.text = "Drive";
    }
	}
	
	public void setStatus(ushort version, string status)
	{
		// The version is shown as four hex digits, so 42 becomes "v002A".
		_statusLabel.text = string.Format("v{0:X4} {1}", version, status);
	}
	
	public void setIdentifier(ulong identifier, string vehicleType)
	{
		// Only the low 16 bits are shown, so 0x1234ABCD gives "ABCD".
		_identifierLabel.text = string.Format ("{0:X4} {1}", identifier & 0xFFFF, vehicleType);
	}
	
	public void setRSSI(int rssi)
	{
		_rssiLabel.text = rssi.ToString ();
	}
	
	public void setVehicleImage(string resourceKey)
	{
    // For an unknown key nothing changes and the image stays transparent.
    if (ResourceCache.sInstance.DoesResourceObjectExist(resourceKey)) {
      _vehicleImage.color = Color.white; 
      _vehicleImage.SetSpriteFromKey(resourceKey);
    }
	}

  public void setBackgroundColor(Color color) {
    _bgImage.color = color;
  }
}
