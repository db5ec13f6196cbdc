using Cyvavio.DriveEngine;

namespace Cyvavio {
  public static partial class ApplicationServices {
    /// <summary>
    /// Dev button of the start, welcome and home screens: turns the Training_Module feature the
    /// other way and tells whether it is now on.
    /// </summary>
    public static bool ToggleTrainingModule() {
      bool enabled = !FeatureGate.IsFeatureEnabled(FeatureType.Training_Module);
      FeatureGate.SetFeatureEnabled(FeatureType.Training_Module, enabled);
      return enabled;
    }

    /// <summary>
    /// The variation of the experiment that the local profile is assigned to; null when it is not
    /// assigned (no profile id, experiment not defined, outside every variation).
    /// </summary>
    public static string CyvavioLabActivateExperiment(string experimentKey) {
      string variationKey;
      CyvavioLabActivateExperiment(experimentKey, ProfileService.GetLocalProfile().ProfileUuid, out variationKey);
      return variationKey;
    }
  }
}
