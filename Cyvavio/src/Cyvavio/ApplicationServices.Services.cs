using System;
using System.Collections.Generic;
using UnityEngine;
using Cyvavio.DriveEngine.ExternalInterface;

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

    private static ProfileService _ProfileService;
    public static ProfileService ProfileService { get { return _ProfileService; } }

    private static PlayerService _PlayerService;
    public static PlayerService PlayerService { get { return _PlayerService; } }

    private static GameService _GameService;
    public static GameService GameService { get { return _GameService; } }

    private static DirectedTaskService _DirectedTaskService;
    public static DirectedTaskService DirectedTaskService { get { return _DirectedTaskService; } }

    private static CampaignService _CampaignService;
    public static CampaignService CampaignService { get { return _CampaignService; } }

    private static ContentUnlockService _ContentUnlockService;
    public static ContentUnlockService ContentUnlockService { get { return _ContentUnlockService; } }

    private static ItemShopService _ItemShopService;
    public static ItemShopService ItemShopService { get { return _ItemShopService; } }

    private static TrainingOverlayService _TrainingOverlayService;
    public static TrainingOverlayService TrainingOverlayService { get { return _TrainingOverlayService; } }

    /// <summary>The configuration of the game being set up; the screens that pick a mode set it.</summary>
    public static GameConfig GameConfig { get; set; }

    /// <summary>The dispatcher the tables' handlers are subscribed on (once a run).</summary>
    private static ExternalInterfaceMessageDispatcher _TablesDispatcher;

    static partial void AddServiceSteps(List<Action> steps) {
      // The engine's tables, asked for first: each subscribes to the engine's update and requests it, and the
      // engine answers on a later frame, before the steps below that read them. The start again in the same run
      // (subscribed already) asks for them again.
      steps.Add(() => {
        if (_TablesDispatcher == ExternalInterfaceMessageDispatcher.Dispatcher) {
          foreach (var message in new[] { new ToEngineMessage { requestGameTypeUpdateAll = new CLAD.Void() },
              new ToEngineMessage { requestVehicleTypeUpdateAll = new CLAD.Void() }, new ToEngineMessage { requestCommanderUpdateAll = new CLAD.Void() },
              new ToEngineMessage { requestGameItemUpdateAll = new CLAD.Void() }, new ToEngineMessage { requestGameUpgradeUpdateAll = new CLAD.Void() },
              new ToEngineMessage { requestGameLootDropsUpdateAll = new CLAD.Void() }, new ToEngineMessage { requestMedalUpdateAll = new CLAD.Void() },
              new ToEngineMessage { requestAchievementUpdateAll = new CLAD.Void() }, new ToEngineMessage { requestGameAvatarMetaDataUpdateAll = new CLAD.Void() } }) {
            ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
          }
          return;
        }
        _TablesDispatcher = ExternalInterfaceMessageDispatcher.Dispatcher;
        GameType.RefreshGameTypes();
        Cyvavio.Models.Vehicle.RefreshVehicleTypes();
        CommanderType.RefreshCommanderTypes();
        GameItem.RefreshGameItems();
        GameUpgradeGen2.RefreshGameUpgrades();
        LootDrop.RefreshLootDrops();
        MedalType.RefreshMedalTypes();
        AchievementType.RefreshAchievementTypes();
        AvatarData.RefreshAvatarData();
      });
      steps.Add(() => InitializeService(ref _AccountService, "AccountService"));
      steps.Add(() => InitializeService(ref _EmotionService, "EmotionService"));
      steps.Add(() => InitializeService(ref _JavaService, "JavaService"));
      steps.Add(() => InitializeService(ref _QuestService, "QuestService"));
      steps.Add(() => InitializeService(ref _StoreService, "StoreService"));
      steps.Add(() => InitializeService(ref _AssetService, "AssetService"));
      // A service made after the ones its constructor or Initialize reaches: the player service
      // listens to the profile service, the game service to the player service, the campaign
      // service to the profile and directed task services.
      steps.Add(() => InitializeService(ref _ProfileService, "ProfileService"));
      steps.Add(() => InitializeService(ref _PlayerService, "PlayerService"));
      steps.Add(() => InitializeService(ref _GameService, "GameService"));
      steps.Add(() => InitializeService(ref _DirectedTaskService, "DirectedTaskService"));
      steps.Add(() => InitializeService(ref _CampaignService, "CampaignService"));
      steps.Add(() => InitializeService(ref _ContentUnlockService, "ContentUnlockService"));
      steps.Add(() => InitializeService(ref _ItemShopService, "ItemShopService"));
      steps.Add(() => InitializeService(ref _TrainingOverlayService, "TrainingOverlayService"));
      // The vehicle skins' colours (vehicleSkin.json) that the garage and the item cards tint with.
      steps.Add(() => VehicleSkinData.CurrentData = new VehicleSkinData());
      // The training modules (training.json) that the training list shows.
      steps.Add(() => TrainingJSONData.CurrentData = new TrainingJSONData());
      // The campaign (from the engine's game types and commanders) into the local profile, which the scene's
      // onboarding director reads as it loads, before Home loads it again.
      steps.Add(() => LoadCampaignData.LoadData());
      // The feedback prompts (user_feedback.json from RAMS) and the local notifications (the engine's notifications_spec.json),
      // then the event scheduler behind them, started after the feedback library as it requires; once an app run
      // (the start again keeps them).
      steps.Add(() => {
        if (Cyvavio.Core.EventScheduler.ScheduleController.IsInitialized) {
          return;
        }
        Cyvavio.Core.Notifications.CyvavioNotificationsController.Initialize(Cyvavio.DriveEngine.Platform.GetPathForResource("basestation/config/gameData/notifications_spec.json"),
          Application.persistentDataPath + "/scheduled_notifications.json", Cyvavio.Core.Utilities.Localization.Get);
        UserFeedbackAndNotificationService.Initialize();
        Cyvavio.Core.EventScheduler.ScheduleController.Initialize(Application.persistentDataPath + "/event_schedule.json");
        Cyvavio.Core.EventScheduler.ScheduleController.Start();
      });
    }
  }
}
