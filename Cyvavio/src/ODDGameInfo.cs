/*
 * Debug page showing a single Game ID row.
 */
using Cyvavio;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ODDGameInfo : ODDPage {

  public override void LoadInfo(DevInfo devInfo) {
    

    var staticNames = new Dictionary<string, string>() {
      { "Game ID", devInfo.GameID }
    };

    // The Keys and Values of one dictionary enumerate in matching order, so labels and values stay
    // paired.
    List<string> labels = new List<string>();
    List<string> values = new List<string>();
    labels.AddRange(staticNames.Keys);
    values.AddRange(staticNames.Values);

    DrawItems(labels, values);
  }
}
