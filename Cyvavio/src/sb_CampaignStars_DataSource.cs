/*
 * Data source with exactly three items, where each item is its own index and is sized 300 plus 30
 * per index: 300, 330 and 360.
 */
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using DG.Tweening;

public class sb_CampaignStars_DataSource : Cyvavio.Core.UI.DataSource {
  private const int NUMBER_OF_STARS = 3;

  public void SetCurrentCommander(uint commander_id) {
  }

  protected override void OnLoad() {
    // On load, logs each campaign mission's commander name as a warning.
    for (int i = 0; i < CampaignData.CurrentCampaign.GetAllMissions().Count; i++) {
      Debug.LogWarning(CampaignData.CurrentCampaign.GetAllMissions()[i].Commander.Name);
    }
    SetSizeForCellDelegate((int i) => {
      return 300f + i*30;
    });
  }

  public void SetSelectedCommander(int index) {
  }

  public override object GetItemAtIndex(int i) {
    return i;
  }

  public override int GetNumberOfItems() {
    return NUMBER_OF_STARS;
  }
}
