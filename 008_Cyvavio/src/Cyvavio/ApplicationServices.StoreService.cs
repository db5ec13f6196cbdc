using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static StoreService _StoreService;
    public static StoreService StoreService { get { return _StoreService; } }

    static partial void AddStoreServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _StoreService, "StoreService"));
    }
  }
}
