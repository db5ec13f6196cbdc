/*
 * Keeps a text label in step with the local profile's Coins value. OnLoad fills it once, and the
 * handler added in RegisterCallbacks fills it again on later profile updates.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.UI;
using static Cyvavio.ApplicationServices;

public class ShopPanel_Prototype : BaseBehaviour {

  public Text pointCount;
  public OverdriveImage shopItem;

  // Use this for initialization
  protected override void OnLoad() {
    base.OnLoad();
    RefreshPoints();
  }

  private void RefreshPoints() {
    // Shown with a "$" prefix and refreshed on every local profile update.
    pointCount.text = "$" + ApplicationServices.ProfileService.GetLocalProfile().Coins;
  }

  protected override void RegisterCallbacks() {
    ApplicationServices.ProfileService.OnLocalProfileUpdated += ReceivedProfileDataUpdated;
  }

  /// <summary>
  /// This must remove the same handler that RegisterCallbacks added. Otherwise the service keeps
  /// calling RefreshPoints on this panel.
  /// </summary>
  protected override void UnregisterCallbacks() {
    ApplicationServices.ProfileService.OnLocalProfileUpdated -= ReceivedProfileDataUpdated;
  }

  private void ReceivedProfileDataUpdated() {
    DAS.Debug("ShopPanel_Prototype", "ReceivedProfileDataUpdated");
    RefreshPoints();
  }
}
