namespace Cyvavio {
  /// <summary>The navigation's rules: the overrides a screen name can carry after a "#".</summary>
  public static class NavigationRuleManager {
    public static class CommandLineOverrides {
      /// <summary>PlayMode without the training entry ("PlayMode_VC_OD#no-training").</summary>
      public const string PlayModeNoTraining = "no-training";
    }
  }
}
