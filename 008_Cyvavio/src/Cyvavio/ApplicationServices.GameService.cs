using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static GameService _GameService;
    public static GameService GameService { get { return _GameService; } }

    static partial void AddGameServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _GameService, "GameService"));
    }
  }
}
