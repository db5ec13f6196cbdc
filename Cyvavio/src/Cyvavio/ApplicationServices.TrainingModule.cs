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
  }
}
