using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static TrainingOverlayService _TrainingOverlayService;
    public static TrainingOverlayService TrainingOverlayService { get { return _TrainingOverlayService; } }

    static partial void AddTrainingOverlayServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _TrainingOverlayService, "TrainingOverlayService"));
    }
  }
}
