/*
 * Button bar of the results screen. The home button either leaves at once or asks for
 * confirmation, and the secondary button starts a rematch for the host or sends a client back to
 * the join screen. Both listeners are added on each transition in and capture the lobby, the match
 * and the winner flag as read at that moment.
 */
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.RequestService;
using Cyvavio.Core.Utilities;
public class ResultsButtonsView : View 
{


	[SerializeField]
	private OverdriveButton _HomeButton;
	private OverdriveText _HomeButtonText;

	[SerializeField]
	private OverdriveButton _SecondaryButton;
	[SerializeField]
	private OverdriveText _SecondaryButtonText;

	protected override void WillTransitionIn()
	{
		base.WillTransitionIn();

		Lobby lobby = SceneDirector.Instance.Context.Lobby;
		var match = ApplicationServices.GameConfig.Match;

		GameLobbyData lobbyData = lobby.LobbyData;

		// Rank 0 is first place, so only the winner can be routed to the campaign below.
		bool isWinner = ScoreHelper.GetResultRank(lobbyData, lobby.LocalPlayer) == 0;
		
		// Home Button
		_HomeButton.onClick.AddListener(() => {
			// && binds tighter than ||, so confirmation is asked when a non-local lobby exists or
			// when the match has remote players; otherwise the view pops straight home.
			if (lobby.DoesLobbyExist && !lobby.LobbyData.IsLocalGame || match.HasRemotePlayers)
			{
				lobby.StartOptions = Lobby.LobbyStartOptions.None;
				ShowExitAlert();
			}
			else
			{
				NavigationController.Pop("home");
			}
		});
		
		// Rematch/Continue Button
		_SecondaryButton.onClick.AddListener(() => {
			if (match.IsHost)
			{
				// Check first whether we're in campaign, and at what point (I.e. won a campaign match)
				string segue = string.Empty;
				// With the feature gate on, a won campaign game goes on to the campaign and
				// anything else goes to match setup; without it, open play goes to match setup and
				// other games choose chapter or mission select from the current mission.
				if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Campaign_Refactor))
				{
					if (ApplicationServices.CampaignService.IsCampaignGame && isWinner)
					{
						segue = "campaign";
					}
					else
					{
						segue = "matchsetup";
					}
				}
				else if (match.IsOpenPlay)
				{
					segue = "matchsetup";
				}
				else
				{
					var localProfile = ApplicationServices.ProfileService.GetLocalProfile();
					int missionIndex = localProfile.GetCurrentMission();
					MissionData missionData = CampaignData.CurrentCampaign.GetAllMissions()[missionIndex];
					segue = missionData.IsFirstInChapter ? "chapterselect" : "missionselect";
				}

				Rematch(segue);
			}
			else // client
			{
				// A client sends no request; it stores Rematch as the lobby's pending action and
				// returns to the join screen.
				GameManager.LobbyDirector.OverrideAction = LobbyComponent.LobbyAction.Rematch;
				NavigationController.Pop("join");
			}
		});
	}

	/// <summary>
	/// Locks the canvas group while the request is pending and unlocks it in the callback; only on
	/// success does it reset the host state and pop to the given segue.
	/// </summary>
	private void Rematch(string segueOnSuccess)
	{
		this.GetComponent<CanvasGroup>().interactable = false;

		var rematch = new RematchRequest((res, success) => {

			this.GetComponent<CanvasGroup>().interactable = true;

			if (success)
			{
                if (ApplicationServices.GameConfig.Match.IsHost)
                {
                    ApplicationServices.GameService.SetHostState(Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.Initial);
                }

			    NavigationController.Pop(segueOnSuccess);
			}
			
		});

		GameManager.LobbyDirector.OverrideAction = LobbyComponent.LobbyAction.Ignore;
		GameManager.RequestSession.SendRequest(rematch);
	}

	void ShowExitAlert()
	{
		string message;
		
		// The message key depends on IsHost of a newly created Match.
		if (!new Cyvavio.MatchService.Match().IsHost)
		{
			message = "carSelect.clientExitMatchAlert.message";
		}
		else
		{
			message = "lobbyTeardown.hostDisband.message";
		}
		
		var alert = new AlertDescription();
		alert.Title = Localization.Get("carSelect.clientExitMatchAlert.title");
		alert.Message = Localization.Get(message);
		alert.ButtonFlags = AlertButtonFlag.OK | AlertButtonFlag.Cancel;
		AlertView alertView = NavigationController.ShowAlert(alert, AlertAction);
		alertView.SetOKText(Localization.Get("cyvavioButton.confirm"));
		alertView.SetCancelText(Localization.Get("cyvavioButton.cancel"));
	}

	/// <summary>
	/// Only OK leaves for home; Cancel just closes the alert.
	/// </summary>
	private void AlertAction(AlertView alertView, AlertButtonFlag result)
	{
		if (result == AlertButtonFlag.OK)
		{
			NavigationController.Pop("home");
		}
	}

	public void OnViewLoaded()
	{
	}
}
