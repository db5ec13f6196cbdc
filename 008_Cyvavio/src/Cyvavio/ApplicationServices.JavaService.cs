using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static JavaService _JavaService;
    public static JavaService JavaService { get { return _JavaService; } }

    static partial void AddJavaServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _JavaService, "JavaService"));
    }
  }
}
