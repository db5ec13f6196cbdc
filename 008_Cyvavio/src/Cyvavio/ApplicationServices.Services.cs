using System;
using System.Collections.Generic;

namespace Cyvavio {
  /// <summary>
  /// The services, in the order LoadServices makes them. Each service's member and step are in
  /// ApplicationServices.&lt;Service&gt;.cs.
  /// </summary>
  public static partial class ApplicationServices {
    static partial void AddServiceSteps(List<Action> steps) {
      AddAccountServiceStep(steps);
      AddEmotionServiceStep(steps);
      AddJavaServiceStep(steps);
      AddQuestServiceStep(steps);
      AddStoreServiceStep(steps);
      AddAssetServiceStep(steps);
      AddGameServiceStep(steps);
      AddPlayerServiceStep(steps);
      AddProfileServiceStep(steps);
      AddCampaignServiceStep(steps);
      AddContentUnlockServiceStep(steps);
      AddDirectedTaskServiceStep(steps);
      AddItemShopServiceStep(steps);
      AddTrainingOverlayServiceStep(steps);
    }

    static partial void AddAccountServiceStep(List<Action> steps);
    static partial void AddEmotionServiceStep(List<Action> steps);
    static partial void AddJavaServiceStep(List<Action> steps);
    static partial void AddQuestServiceStep(List<Action> steps);
    static partial void AddStoreServiceStep(List<Action> steps);
    static partial void AddAssetServiceStep(List<Action> steps);
    static partial void AddGameServiceStep(List<Action> steps);
    static partial void AddPlayerServiceStep(List<Action> steps);
    static partial void AddProfileServiceStep(List<Action> steps);
    static partial void AddCampaignServiceStep(List<Action> steps);
    static partial void AddContentUnlockServiceStep(List<Action> steps);
    static partial void AddDirectedTaskServiceStep(List<Action> steps);
    static partial void AddItemShopServiceStep(List<Action> steps);
    static partial void AddTrainingOverlayServiceStep(List<Action> steps);
  }
}
