/*
 * A modal for the commander of the presenting ChapterMissionSelectVC's selected mission. It shows
 * full-body art, the preferred vehicle, the name and the localized description. Back dismisses and
 * destroys the modal. Each showing raises a directed-task event for the objectives info modal
 * interaction.
 */
using Cyvavio;
using Cyvavio.Bridge;
using Cyvavio.UI;
using static Cyvavio.ApplicationServices;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class MissionDetailModal_VC : ViewController 
{
	[SerializeField] private OverdriveButton _BackButton;
	[SerializeField] private Text _Title;
	[SerializeField] private Text _DescriptionText;
	[SerializeField] private OverdriveImage _CommanderImage;
	[SerializeField] private OverdriveImage _VehicleImage;
	private ChapterMissionSelectVC _Presenter;
    private CommanderType _currentCommander;

    protected override void WillTransitionIn()
    {
        base.WillTransitionIn();
        
        // The cast gives null unless the presenter is a ChapterMissionSelectVC, and the next line
        // needs it.
        _Presenter = PresentingViewController as ChapterMissionSelectVC;
        _currentCommander = _Presenter.SelectedMission.Commander;
		
		_CommanderImage.SetSpriteFromKey(_currentCommander.FullBodyImageResourceKey, _currentCommander.FullBodyPlaceholderResourceKey);
		_VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(_currentCommander.PreferenceVehicleId, VehicleImageType.Left, VehicleImageSize.Small));
		_Title.text = _currentCommander.Name;
		
		_DescriptionText.text = Localization.Get(_currentCommander.Description);
		// Dismisses first and then destroys the modal's own object.
		_BackButton.onClick.AddListener(() => {
			DismissViewController();
			Destroy(gameObject);
		});
		
		// Raised with an empty modifier array; only the interaction type identifies this modal.
		Cyvavio.ApplicationServices.DirectedTaskService.RequestRaiseTask(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.UIInteractionCompleted, (ushort)DirectedTaskUIInteractionType.ObjectivesInfoModal), new DirectedTaskEventModifier[0]);
    }
}
