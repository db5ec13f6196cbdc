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
      // A service made after the ones its constructor or Initialize reaches: the player service
      // listens to the profile service, the game service to the player service, the campaign
      // service to the profile and directed task services.
      AddProfileServiceStep(steps);
      AddPlayerServiceStep(steps);
      AddGameServiceStep(steps);
      AddDirectedTaskServiceStep(steps);
      AddCampaignServiceStep(steps);
      AddContentUnlockServiceStep(steps);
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
