/*
 * Debug page whose LoadInfo draws nothing, leaving its prefab layout as is.
 */
using Cyvavio;
using UnityEngine;
using UnityEngine.UI;

public class ODDConsole : ODDPage {

  public override void LoadInfo(DevInfo devInfo) {
    
  }
}
