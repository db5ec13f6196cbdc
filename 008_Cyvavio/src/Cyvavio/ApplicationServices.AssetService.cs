using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static AssetService _AssetService;
    public static AssetService AssetService { get { return _AssetService; } }

    static partial void AddAssetServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _AssetService, "AssetService"));
    }
  }
}
