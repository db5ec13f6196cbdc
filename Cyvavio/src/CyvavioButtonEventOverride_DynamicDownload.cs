using System.Collections.Generic;
using Cyvavio;
using UnityEngine;

/// <summary>
/// Button override for content that lives in a downloadable content pack (a chapter, a commander):
/// while the pack is not on the device, a tap opens the download pop-up for it instead of the
/// button's own action. Callers set the pack by its manifest index and disable the component when
/// the content needs no pack.
/// </summary>
public class CyvavioButtonEventOverride_DynamicDownload : CyvavioButtonEventOverride {

  [SerializeField]
  private Cyvavio.DynamicDownload.SenderTypes _SenderType = Cyvavio.DynamicDownload.SenderTypes.None;

  private string _ProjectName;

  public void SetContentPackDependancyByIndex(int index) {
    DynamicDownloadManifestScriptableObject manifest = DynamicDownloadManifestScriptableObject.Instance;
    _ProjectName = null;
    if (manifest != null && index >= 0 && index < manifest.ProjectsToDisplayAndOrder.Count) {
      _ProjectName = manifest.ProjectsToDisplayAndOrder[index].ProjectName;
    }
  }

  public override bool ShouldOverride(EventTypes type) {
    if (!enabled || string.IsNullOrEmpty(_ProjectName) || ApplicationServices.AssetService.IsPojectReadyToUse(_ProjectName)) {
      return false;
    }
    return base.ShouldOverride(type);
  }

  protected override void DoOverride() {
    Cyvavio.UI.PopUp.sInstance.CanShowNoInternetPopUp = true;
    List<string> popUpArgs = new List<string>();
    popUpArgs.Add(DynamicDownload_PopUp._kTypeArgsKey + ((int)Cyvavio.DynamicDownload.Types.Download).ToString());
    popUpArgs.Add(DynamicDownload_PopUp._kSenderTypeArgsKey + ((int)_SenderType).ToString());
    popUpArgs.Add(DynamicDownload_PopUp._kProjectNameArgsKey + _ProjectName);
    Cyvavio.UI.PopUp.sInstance.Create<DynamicDownload_PopUp>(true, popUpArgs.ToArray());
  }
}
