/*
 * Shows one commander's mission detail: a full-body portrait, the preferred vehicle image, the
 * name and the localized description, plus a back button that removes and dismisses the
 * "missiondetail" view. When the Campaign_Refactor feature is off, WillTransitionIn takes the
 * commander from the chapter mission select controller's selected mission. Otherwise the caller
 * supplies the commander id through Initialize before the transition starts. While the view is
 * shown, it listens for directed-task completion and answers with a celebration modal.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.Bridge;
using Cyvavio.DriveEngine;
using Cyvavio.Core.Utilities;

public class sb_MissionDetail_View : View
{
  [SerializeField]
  private OverdriveButton _BackButton;
  [SerializeField]
  private Text _Title;
  [SerializeField]
  private Text _DescriptionText;
  [SerializeField]
  private OverdriveImage _CommanderImage;
  [SerializeField]
  private OverdriveImage _VehicleImage;

  private sb_ChapterMissionSelect_ViewController _Presenter;

  protected override void WillTransitionIn()
  {
    if (!FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor))
    {
      // The as-cast gives null when the current controller is another type, and the next line
      // dereferences it, so this path needs the chapter mission select controller on screen.
      _Presenter = NavigationController.NavigationView.ViewController as sb_ChapterMissionSelect_ViewController;
      SetupView(_Presenter.SelectedMission.Commander);
    }

    // Subscribe to Directed Task events
    ApplicationServices.DirectedTaskService.OnDirectedTaskComplete += OnDirectedTaskComplete;
  }

  /// <summary>
  /// Removing the handler added in WillTransitionIn limits celebrations to the time this view is
  /// shown.
  /// </summary>
  protected override void WillTransitionOut()
  {
    // Unsubscribe from Directed Task events
    ApplicationServices.DirectedTaskService.OnDirectedTaskComplete -= OnDirectedTaskComplete;
  }

  private void OnDirectedTaskComplete(ulong directedTask)
  {
    // Show Generic Celebration
    ApplicationServices.DirectedTaskService.ShowCelebrationModal(NavigationController, directedTask);
  }

  /// <summary>
  /// Called in code to setup the controller after it's assigned to the view,
  /// but before the view transition starts.
  /// </summary>
  public void Initialize(uint commanderId)
  {
    SetupView(CommanderType.GetCommanderType(commanderId));
  }

  private void SetupView(CommanderType commanderType)
  {
    _CommanderImage.SetSpriteFromKey(commanderType.FullBodyImageResourceKey, commanderType.FullBodyPlaceholderResourceKey);
    _VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(
        commanderType.PreferenceVehicleId, 
        VehicleImageType.Left, 
        VehicleImageSize.Small));

    _Title.text = commanderType.Name;
    _DescriptionText.text = Localization.Get(commanderType.Description);

    // Wire up button events
    _BackButton.onClick.AddListener(() => { NavigationController.ForegroundView.RemoveSubview("missiondetail"); NavigationController.DismissModal("missiondetail"); });

    // Each setup sends a ViewMissionDetail directed-task event with an empty modifier array to the
    // directed task service.
    ApplicationServices.DirectedTaskService.RequestRaiseTask(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.ViewMissionDetail, 3), new DirectedTaskEventModifier[0]);
  }
}
