/*
 * Declares the screen graph of a lobby flow. MissionSelect is the entry and leads forward through
 * MissionDetail and VehicleSelect to PlayerSelect; ClientWait and account creation branch off.
 * Each node pairs a string key with a view controller name, and segues name their target node by
 * the same key. Exit segues leave this storyboard through a named exit identifier instead of a
 * node key. Each node sets "Pop" as its unwind identifier.
 */
using Cyvavio.UI;
using System;

public class TournamentLobby_Storyboard : Storyboard
{
	public TournamentLobby_Storyboard() : base()
	{
	}
	protected override void LoadStoryboard()
	{
		var SelectMissionsSB = "MissionSelect";
		var MissionDetailSB = "MissionDetail";
		var VehicleSelectSB = "VehicleSelect";
		var PlayerSelectSB = "PlayerSelect";
		var ClientWaitVC	= "ClientWait";

		var AccountCreationSB = "OnboardingAccountCreationSb";

		// MissionSelect
		var MissionSelect = new StoryboardNode(SelectMissionsSB,"MissionSelect_VC_OD");
		// MissionSelect is the first node, so its Pop leaves the storyboard through
		// Exit_PlayMode_Pop.
		MissionSelect.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Exit_PlayMode_Pop"));
		MissionSelect.AddSegueDescription(new StoryboardSegueDescription("Push", MissionDetailSB, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
		MissionSelect.AddSegueDescription(new StoryboardSegueDescription("Push_AccountCreation", AccountCreationSB, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
		// Push_Client leaves through the Exit_Push_MultiPlayerClientSb exit rather than going to
		// the local ClientWait node.
		MissionSelect.AddSegueDescription(new StoryboardExitSegueDescription("Push_Client", "Exit_Push_MultiPlayerClientSb"));
		MissionSelect.UnwindSegueIdentifier = "Pop";
		SetInitialNode(MissionSelect);

		// MissionDetail
		var MissionDetail = new StoryboardNode(MissionDetailSB, "MissionDetail_VC_OD");
		MissionDetail.AddSegueDescription(new StoryboardSegueDescription("Pop", SelectMissionsSB, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
		MissionDetail.AddSegueDescription(new StoryboardSegueDescription("Push", VehicleSelectSB, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
		MissionDetail.UnwindSegueIdentifier = "Pop";
		MissionDetail.AddSegueDescription(new StoryboardSegueDescription("Push_AccountCreation", AccountCreationSB, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
		AddStoryboardNode(MissionDetail);

		// VehicleSelect
		var VehicleSelect = new StoryboardNode(VehicleSelectSB, "VehicleSelect_VC_OD");
		VehicleSelect.AddSegueDescription(new StoryboardSegueDescription("Pop", MissionDetailSB, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
		VehicleSelect.AddSegueDescription(new StoryboardSegueDescription("Push_PlayerSelect", PlayerSelectSB, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		// VehicleSelect's plain Push leaves through Exit_Game_Push; Push_PlayerSelect fades to
		// PlayerSelect.
		VehicleSelect.AddSegueDescription(new StoryboardExitSegueDescription("Push", "Exit_Game_Push"));
		VehicleSelect.UnwindSegueIdentifier = "Pop";
		AddStoryboardNode(VehicleSelect);

		// PlayerSelect
		var PlayerSelect = new StoryboardNode(PlayerSelectSB, "PlayerSelect_VC_OD");
		// Both Push and Pop from PlayerSelect return to VehicleSelect with a reverse fade.
		PlayerSelect.AddSegueDescription(new StoryboardSegueDescription("Push", VehicleSelectSB, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		PlayerSelect.AddSegueDescription(new StoryboardSegueDescription("Pop", VehicleSelectSB, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		PlayerSelect.UnwindSegueIdentifier = "Pop";
		AddStoryboardNode(PlayerSelect);

		// ClientWait
		var ClientWaitSB = new StoryboardNode(ClientWaitVC, "ClientWait_VC_OD");
		// ClientWait's Pop always returns to MissionSelect.
		ClientWaitSB.AddSegueDescription(new StoryboardSegueDescription("Pop", SelectMissionsSB, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		ClientWaitSB.AddSegueDescription(new StoryboardSegueDescription("Push_Vehicle", VehicleSelectSB, NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		// Uses the same Exit_Game_Push exit as VehicleSelect's Push.
		ClientWaitSB.AddSegueDescription(new StoryboardExitSegueDescription("Push", "Exit_Game_Push"));
		ClientWaitSB.UnwindSegueIdentifier = "Pop";
		AddStoryboardNode(ClientWaitSB);

		var AccountCreation = new StoryboardNode(AccountCreationSB, "OnboardingAccountCreation_Storyboard_OD");
		// Account creation leaves only by Exit_Home_Pop, fading back to MissionSelect.
		AccountCreation.AddSegueDescription(new StoryboardSegueDescription("Exit_Home_Pop", SelectMissionsSB, NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		AccountCreation.NavigationBarHidden = true;
		ClientWaitSB.UnwindSegueIdentifier = "Pop";
		AddStoryboardNode(AccountCreation);

	}
}
