using System;
using System.Collections.Generic;

namespace Cyvavio {
  /// <summary>The services, in the order LoadServices makes them.</summary>
  public static partial class ApplicationServices {
    private static AccountService _AccountService;
    public static AccountService AccountService { get { return _AccountService; } }

    private static EmotionService _EmotionService;
    public static EmotionService EmotionService { get { return _EmotionService; } }

    private static JavaService _JavaService;
    public static JavaService JavaService { get { return _JavaService; } }

    private static QuestService _QuestService;
    public static QuestService QuestService { get { return _QuestService; } }

    private static StoreService _StoreService;
    public static StoreService StoreService { get { return _StoreService; } }

    private static AssetService _AssetService;
    public static AssetService AssetService { get { return _AssetService; } }

    static partial void AddServiceSteps(List<Action> steps) {
      steps.Add(() => InitializeService(ref _AccountService, "AccountService"));
      steps.Add(() => InitializeService(ref _EmotionService, "EmotionService"));
      steps.Add(() => InitializeService(ref _JavaService, "JavaService"));
      steps.Add(() => InitializeService(ref _QuestService, "QuestService"));
      steps.Add(() => InitializeService(ref _StoreService, "StoreService"));
      steps.Add(() => InitializeService(ref _AssetService, "AssetService"));
    }
  }
}
