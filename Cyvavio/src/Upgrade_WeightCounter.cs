/*
 * Drives an upgrade capacity counter: an icon tinted with the vehicle's skinHighlight2 colour, and
 * a text showing the given count against the vehicle's upgrade capacity. SetVehicleID stores the
 * id that the other two methods use as their dictionary key, so it must run first.
 */
using UnityEngine;
using Cyvavio;
using Cyvavio.UI;
using UnityEngine.UI;
using static Cyvavio.ApplicationServices;

public class Upgrade_WeightCounter : BaseBehaviour {

  [SerializeField]
  private OverdriveImage _UpgradeIcon;
  [SerializeField]
  private Text _UpgradeText;
  [SerializeField]
  private Color _MaxedOutColor = Color.red;
  [SerializeField]
  private Color _DefaultTextColor = Color.white;

  /// <summary>
  /// This stays 0 until SetVehicleID runs, so any earlier lookups use vehicle 0.
  /// </summary>
  private byte _VehicleID;

  public void SetVehicleID(byte id) {
    this._VehicleID = id;

    Color highlightColor = VehicleSkinData.CurrentData.VehicleSkinDataDict[_VehicleID].skinHighlight2;
    _UpgradeIcon.color = highlightColor;
  }

  public void UpdateIconColor() {
    Color highlightColor = VehicleSkinData.CurrentData.VehicleSkinDataDict[_VehicleID].skinHighlight2;
    _UpgradeIcon.color = highlightColor;
  }

  /// <summary>
  /// The text turns to the maxed-out colour once count reaches the vehicle's upgradeCapacity, for
  /// example 4/4. SetVehicleID must be called first.
  /// </summary>
  public void UpdateIconCount(uint count) {
    uint maxUpgradeCount = ApplicationServices.ProfileService.GetLocalProfile().VehicleDataDict[_VehicleID].upgradeCapacity;
    _UpgradeText.text = string.Format("{0}/{1}", count, maxUpgradeCount);
    _UpgradeText.color = count >= maxUpgradeCount ? _MaxedOutColor : _DefaultTextColor;
  }
}
