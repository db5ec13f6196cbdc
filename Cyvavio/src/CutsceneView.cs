/*
 * Cutscene overlay view that reads each chapter's image key as a commander string and shows that
 * commander's large torso image instead.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CutsceneView : OverlaySceneView {

  protected override string PreProcessImageKey(string key) {
    return CommanderType.GetCommanderTypeFromCommanderString(key).TorsoLargeImageResourceKey;
  }

}
