using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static ContentUnlockService _ContentUnlockService;
    public static ContentUnlockService ContentUnlockService { get { return _ContentUnlockService; } }

    static partial void AddContentUnlockServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _ContentUnlockService, "ContentUnlockService"));
    }
  }
}
