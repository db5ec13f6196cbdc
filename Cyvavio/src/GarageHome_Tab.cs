/*
 * Garage tab that shows a notification icon when any vehicle in its list has new add-ons. Init
 * starts a coroutine that waits for the tab content's data source to finish updating, then sums
 * the new add-on counts.
 */
using System.Collections;
using Cyvavio;
using Cyvavio.Bridge;
using Cyvavio.Core.UI;
using Cyvavio.Models;
using Cyvavio.UI;
using UnityEngine;

public class GarageHome_Tab : Tab {
  
  [SerializeField] private OverdriveImage _NotificationIcon;

  public override void Init(int index, TabController tabControllerRef) {
    base.Init(index, tabControllerRef);
    // The coroutine runs on the shared ResourceCache instance rather than on this tab.
    ResourceCache.sInstance.StartCoroutine(SetNotificationIcon(index, tabControllerRef));   
  }

  private IEnumerator SetNotificationIcon(int index, TabController tabControllerRef) {
    // Assumes the content at the same index is a GarageHome_TabContent backed by a
    // GarageVehicleDataSource; any other type throws on the cast.
    var tabContent = (GarageHome_TabContent)tabControllerRef.TabContents[index];
    var dataSource = (GarageVehicleDataSource)tabContent.ListView.DataSource;
    
    // Polls once per frame.
    while (!dataSource.IsUpdated) {
      yield return null;
    }

    var sum = 0;
    for (int i = 0; i < dataSource.VehicleList.Count; i++) {
      sum += GarageBadgeHelper.GetNumNewAddonsForVehicle(dataSource.VehicleList[i].ModelId);
    }

    // Counts of 0, 2 and 0 give a sum of 2, so the icon shows; an empty list keeps it hidden.
    _NotificationIcon.gameObject.SetActive(sum > 0);
  }

}
