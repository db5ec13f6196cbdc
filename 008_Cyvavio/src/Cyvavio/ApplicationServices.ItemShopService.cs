using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static ItemShopService _ItemShopService;
    public static ItemShopService ItemShopService { get { return _ItemShopService; } }

    static partial void AddItemShopServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _ItemShopService, "ItemShopService"));
    }
  }
}
