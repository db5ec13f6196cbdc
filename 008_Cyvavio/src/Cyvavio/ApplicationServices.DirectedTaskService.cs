using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static DirectedTaskService _DirectedTaskService;
    public static DirectedTaskService DirectedTaskService { get { return _DirectedTaskService; } }

    static partial void AddDirectedTaskServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _DirectedTaskService, "DirectedTaskService"));
    }
  }
}
