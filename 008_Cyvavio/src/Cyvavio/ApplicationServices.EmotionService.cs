using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static EmotionService _EmotionService;
    public static EmotionService EmotionService { get { return _EmotionService; } }

    static partial void AddEmotionServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _EmotionService, "EmotionService"));
    }
  }
}
