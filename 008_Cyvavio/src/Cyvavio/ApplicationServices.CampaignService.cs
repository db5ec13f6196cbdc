using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static CampaignService _CampaignService;
    public static CampaignService CampaignService { get { return _CampaignService; } }

    static partial void AddCampaignServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _CampaignService, "CampaignService"));
    }
  }
}
