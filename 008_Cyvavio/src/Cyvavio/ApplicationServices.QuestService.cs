using System;
using System.Collections.Generic;

namespace Cyvavio {
  public static partial class ApplicationServices {
    private static QuestService _QuestService;
    public static QuestService QuestService { get { return _QuestService; } }

    static partial void AddQuestServiceStep(List<Action> steps) {
      steps.Add(() => InitializeService(ref _QuestService, "QuestService"));
    }
  }
}
