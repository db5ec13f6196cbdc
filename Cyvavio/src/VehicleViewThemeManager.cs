/*
 * Tints three serialized image lists with the base, first highlight and second highlight colors of
 * a vehicle skin. SetSkinColorsForVehicleType looks up the skin by model id, tints the lists, then
 * tints the background. When the navigation feature is on, that is the navigation controller's
 * background; otherwise it is the scene's static background. TestEditorSkin applies the inspector
 * test colors with no skin lookup.
 */
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Cyvavio.DriveEngine;
using Cyvavio;

public class VehicleViewThemeManager : BaseBehaviour {

  [SerializeField] List<OverdriveImage> BaseColorImages;
  [SerializeField] List<OverdriveImage> HighlightImages;
  [SerializeField] List<OverdriveImage> SecondaryHighlightImages;

  /// <summary>
  /// Last skin looked up; ProcessAllLists reads it, so it must be set before that call.
  /// </summary>
  private VehicleSkin _CurrentVehicleSkin;

  public Color _TestBaseColor = Color.white;
  public Color _TestHighlightColor = Color.white;
  public Color _TestSecondaryColor = Color.white;

  public void SetSkinColorsForVehicleType(byte modelId)
  {
      DAS.Debug(nameof(VehicleViewThemeManager), "Setting gamepad skin for vehicleId " + modelId);

      // The dictionary indexer throws for an unknown model id before any image is tinted.
      _CurrentVehicleSkin = VehicleSkinData.CurrentData.VehicleSkinDataDict[modelId];

      ProcessAllLists();

      if(FeatureGate.IsFeatureEnabled(FeatureType.Navigation_System)) {
          // Takes the first controller found and casts it to OverdriveNavigationController.
          NavigationController controller = FindObjectOfType<NavigationController>();
          ((OverdriveNavigationController)controller).SetBackgroundTint(_CurrentVehicleSkin.skinBackground);
      }
      else {
        SceneDirector.Instance.StaticBackground.SetColor(_CurrentVehicleSkin.skinBackground);
      }
  }

  public void TestEditorSkin() {
    ProcessImageList(BaseColorImages, _TestBaseColor);
    ProcessImageList(HighlightImages, _TestHighlightColor);
    ProcessImageList(SecondaryHighlightImages, _TestSecondaryColor);
    DAS.Debug(nameof(VehicleViewThemeManager) + ".TestEditorSkin", $"Base Color set to {_TestBaseColor.ToString()}(RGBA)");
    DAS.Debug(nameof(VehicleViewThemeManager) + ".TestEditorSkin", $"Highlight Color set to {_TestHighlightColor.ToString()}(RGBA)");
    DAS.Debug(nameof(VehicleViewThemeManager) + ".TestEditorSkin", $"Secondary Color set to {_TestSecondaryColor.ToString()}(RGBA)");
  }

  private void ProcessAllLists() {
    DAS.Debug(nameof(VehicleViewThemeManager), "ProcessAllLists");
    ProcessImageList(BaseColorImages, _CurrentVehicleSkin.skinBaseColor);
    ProcessImageList(HighlightImages, _CurrentVehicleSkin.skinHighlight1);
    ProcessImageList(SecondaryHighlightImages, _CurrentVehicleSkin.skinHighlight2);
  }

  private void ProcessImageList(List<OverdriveImage> imageList, Color tint) {
    DAS.Debug(nameof(VehicleViewThemeManager), "ProcessImageList");
    // An empty list leaves nothing tinted; otherwise every image in the list gets the same tint.
    for(int i = 0; i < imageList.Count; i++)
    {
      imageList[i].color = tint;
    }
  }

}
