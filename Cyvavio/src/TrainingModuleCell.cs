/*
 * List cell for one TrainingData. InitializeView stores the training, sets the image only when the
 * resource cache has its key, localizes the title and updates the glow from the completed-module
 * cache. Every frame, Update shows Badge when the local profile records this module as completed,
 * except for the endless module.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;


public class TrainingModuleCell : ListViewCell {

  public OverdriveImage TrainingImage;
  public OverdriveText Title;
  public OverdriveButton Button;
  public TrainingData Training;

  public GameObject Badge;
  public GameObject Glow;

  // View
  public void InitializeView(TrainingData training) {
    DAS.Debug("TrainingModuleCell", "Initializing Training Module cell for " + training.Name);
    Training = training;
    if (ResourceCache.sInstance.DoesResourceObjectExist(training.ImageKey)) {
      TrainingImage.SetSpriteFromKey(training.ImageKey);
    }
    Title.text = Localization.Get(training.Title);
    SetGlowState();
  }

  // View
  public void DisableCell() {
    TrainingImage.canvasRenderer.SetAlpha(0.5f);
    Button.interactable = false;
  }

  private void Update() {
    if (Badge != null && Training.GameDefId != TrainingModule_VC._ENDLESS_ID) {
      Badge.SetActive(Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().IsTrainingModuleCompleted(Training.GameDefId));
    }
  }

  private void SetGlowState() {
    // Completing basics lights the weapons cell, and completing weapons lights the specials cell.
    // Any other cached id turns the glow off, while a null cache leaves it unchanged.
    if (TrainingModule_VC._sTrainingModulesCompletedCache != null) {
      switch (TrainingModule_VC._sTrainingModulesCompletedCache.Value) {
      case TrainingModule_VC._BASICS_ID:
        if (Training.GameDefId == TrainingModule_VC._WEAPONS_ID) {
          Glow.SetActive(true);
        }
        break;
      case TrainingModule_VC._WEAPONS_ID:
        if (Training.GameDefId == TrainingModule_VC._SPECIALS_ID) {
          Glow.SetActive(true);
        }
        break;
      default:
        Glow.SetActive(false);
        break;
      }
    }
  }
}
