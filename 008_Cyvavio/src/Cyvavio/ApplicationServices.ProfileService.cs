using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static ProfileService _ProfileService;
    public static ProfileService ProfileService { get { return _ProfileService; } }

    static partial void AddProfileServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _ProfileService, "ProfileService"));
    }
  }
}
