using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static PlayerService _PlayerService;
    public static PlayerService PlayerService { get { return _PlayerService; } }

    static partial void AddPlayerServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _PlayerService, "PlayerService"));
    }
  }
}
