using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static AccountService _AccountService;
    public static AccountService AccountService { get { return _AccountService; } }

    static partial void AddAccountServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _AccountService, "AccountService"));
    }
  }
}
