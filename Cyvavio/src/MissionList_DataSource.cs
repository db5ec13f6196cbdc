/*
 * Supplies a list view with the current campaign's missions, reloaded each time the component is
 * enabled. Item indexes map directly to positions in that list.
 */
using UnityEngine;
using Cyvavio.UI;
using System.Collections.Generic;
using Cyvavio.Core.UI;

public class MissionList_DataSource : DataSource {

  List<MissionData> _Missions;

  #region Overrides
  protected override void OnEnable() {
    base.OnEnable();

    _LoadMissionData();
  }

  public override uint NumberOfItems(uint section) {
    return (uint)_Missions.Count;
  }

  public override System.Object ObjectAtIndexPath(IndexPath indexPath) {
    return _Missions[(int)indexPath.Item];
  }
  #endregion

  private void _LoadMissionData() {
    // A fresh list is made on each load, and with no current campaign it stays empty, so
    // NumberOfItems returns 0.
    _Missions = new List<MissionData>();

    if (CampaignData.CurrentCampaign != null) {
      _Missions.AddRange(CampaignData.CurrentCampaign.GetAllMissions());
    }
  }
}
