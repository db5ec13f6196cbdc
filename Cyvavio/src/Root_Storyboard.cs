/// <summary>
/// Top-level navigation map. Nodes ending in "Sb" wrap whole storyboards through their
/// Cyvavio.ViewName values. Segues find their targets by node name, so a rename must be applied to
/// every segue string that names that node.
/// </summary>
public class Root_Storyboard : Cyvavio.UI.Storyboard
{
	public Root_Storyboard()
		: base()
	{
	}

	/// <summary>
	/// Rebuilds the whole top-level graph on each call: every node is created, given its segues and
	/// registered. The initial node is then picked from SceneDirector.Instance.ShouldShowFTUE as
	/// read during that same call.
	/// </summary>
	protected override void LoadStoryboard()
	{
		// Home hides both the bar and the back button. Most other nodes below lead back to it
		// through Exit_Home_Pop or Pop; the settings sub-pages and Acknowledgements are the
		// exceptions.
		Cyvavio.UI.StoryboardNode node0 = new Cyvavio.UI.StoryboardNode("Home", Cyvavio.ViewName.Home);
		node0.NavigationBarBackButtonHidden = true;
		node0.NavigationBarHidden = true;
		// Home and PlayMode both carry Tournament_Push and OpenPlayV2_Push to the same targets.
		// Those two storyboard nodes in turn define exits to both Home and PlayMode.
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Tournament_Push", "TournamentSb", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("OpenPlayV2_Push", "OpenPlayV2Sb", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("PlayMode_Push", "PlayMode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		// The identifier JoinAFriend2_Push leads to the node named ClientNode2. The node name, not
		// the identifier, is what must match.
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("JoinAFriend2_Push", "ClientNode2", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		// Garage_Push and Profile_Push are entered with Reverse direction. GarageSb and ProfileSb
		// then leave to Home with Forward, the opposite pairing to the other storyboard nodes.
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Garage_Push", "GarageSb", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("CoinShop_Push", "coinShopNode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Tracks_Push", "TracksSb", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Profile_Push", "ProfileSb", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Store_Push", "StoreSb", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Onboarding_SB_Push", "OnboardingSb", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		// The target is Accountsb with a lowercase b, matching node15's name character for
		// character. A change to either string breaks the link.
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Account_Push", "Accountsb", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("AppSettings_Push", "AppSettings", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("DirectedPlay_Push", "DPNode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Guide_Push", "GuideNode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("NotificationPrompt_Push", "NotificationPromptNode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Onboarding_Push", "OnboardingNode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Acknowledgements_Push", "AcknowledgementsNode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(node0);

		// Sets no navigation bar flags, so it keeps whatever StoryboardNode holds when they are
		// left unset. It opens the three play storyboards and returns to Home.
		Cyvavio.UI.StoryboardNode node1 = new Cyvavio.UI.StoryboardNode("PlayMode", Cyvavio.ViewName.PlayMode);
		node1.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Tournament_Push", "TournamentSb", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node1.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("OpenPlayV2_Push", "OpenPlayV2Sb", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node1.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Training_Push", "TrainingSb", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node1.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node1);

		Cyvavio.UI.StoryboardNode node2 = new Cyvavio.UI.StoryboardNode("TrainingSb", Cyvavio.ViewName.TrainingStoryboard);
		// Most storyboard nodes hide the bar: TrainingSb, ClientNode2, TournamentSb, OpenPlayV2Sb,
		// GarageSb, StoreSb, OnboardingSb and ProfileCreationSb. ProfileSb, TracksSb and Accountsb
		// leave it unset.
		node2.NavigationBarHidden = true;
		// TrainingSb is reached only from PlayMode, but it defines exits both back to PlayMode and
		// straight to Home.
		node2.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_PlayMode_Pop", "PlayMode", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node2.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node2);

		Cyvavio.UI.StoryboardNode node3 = new Cyvavio.UI.StoryboardNode("ClientNode2", Cyvavio.ViewName.ClientV2Storyboard);
		node3.NavigationBarHidden = true;
		node3.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node3);

		Cyvavio.UI.StoryboardNode node4 = new Cyvavio.UI.StoryboardNode("TournamentSb", Cyvavio.ViewName.TournamentStoryboard);
		node4.NavigationBarHidden = true;
		node4.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node4.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_PlayMode_Pop", "PlayMode", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node4);

		Cyvavio.UI.StoryboardNode node5 = new Cyvavio.UI.StoryboardNode("OpenPlayV2Sb", Cyvavio.ViewName.OpenPlayV2Storyboard);
		node5.NavigationBarHidden = true;
		node5.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node5.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_PlayMode_Pop", "PlayMode", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		// Of its two exits, this node names Exit_PlayMode_Pop as its unwind segue. The string must
		// equal one of the identifiers added above.
		node5.UnwindSegueIdentifier = "Exit_PlayMode_Pop";

		AddStoryboardNode(node5);

		Cyvavio.UI.StoryboardNode node6 = new Cyvavio.UI.StoryboardNode("ProfileSb", Cyvavio.ViewName.ProfileStoryboard);
		// Exit_Home_Pop is Forward here, while Profile_Push on Home is Reverse. GarageSb below
		// uses the same pairing.
		node6.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node6);

		Cyvavio.UI.StoryboardNode node7 = new Cyvavio.UI.StoryboardNode("GarageSb", Cyvavio.ViewName.GarageStoryboard);
		node7.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		// Names the only segue on this node. Changing that identifier means changing this string
		// too.
		node7.UnwindSegueIdentifier = "Exit_Home_Pop";
		node7.NavigationBarHidden = true;

		AddStoryboardNode(node7);

		Cyvavio.UI.StoryboardNode node8 = new Cyvavio.UI.StoryboardNode("TracksSb", Cyvavio.ViewName.TracksStoryboard);
		// Tracks uses Fade in both directions, like Tracks_Push on Home. Most other storyboard
		// links here use Slide.
		node8.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(node8);

		// Starts a chain of settings pages: AppSettings, then AppSettingsNode, then
		// DevSettingsNode. Each step is a Forward Fade, and each Pop goes back one level.
		Cyvavio.UI.StoryboardNode node9 = new Cyvavio.UI.StoryboardNode("AppSettings", Cyvavio.ViewName.AppSettings);
		node9.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node9.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("AppSettingsDev_Push", "AppSettingsNode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node9.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Acknowledgements_Push", "AcknowledgementsNode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		// Push_FTUE leads straight to OnboardingSb with Reverse direction from both AppSettings
		// and AppSettingsNode, without passing through Home.
		node9.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Push_FTUE", "OnboardingSb", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node9.UnwindSegueIdentifier = "Pop";

		AddStoryboardNode(node9);

		Cyvavio.UI.StoryboardNode node10 = new Cyvavio.UI.StoryboardNode("AppSettingsNode", Cyvavio.ViewName.AppSettingsDev);
		node10.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "AppSettings", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node10.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("DevSettings_Push", "DevSettingsNode", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node10.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Push_FTUE", "OnboardingSb", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node10.UnwindSegueIdentifier = "Pop";

		AddStoryboardNode(node10);

		// Reached only through DevSettings_Push on AppSettingsNode. Its one segue is the Pop back
		// there, and the bar is hidden.
		Cyvavio.UI.StoryboardNode node11 = new Cyvavio.UI.StoryboardNode("DevSettingsNode", Cyvavio.ViewName.DevSettings);
		node11.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "AppSettingsNode", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node11.NavigationBarHidden = true;

		AddStoryboardNode(node11);

		Cyvavio.UI.StoryboardNode node12 = new Cyvavio.UI.StoryboardNode("StoreSb", Cyvavio.ViewName.StoreStoryboard);
		node12.NavigationBarHidden = true;
		node12.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node12);

		Cyvavio.UI.StoryboardNode node13 = new Cyvavio.UI.StoryboardNode("DPNode", Cyvavio.ViewName.DirectedTask);
		node13.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node13);

		Cyvavio.UI.StoryboardNode node14 = new Cyvavio.UI.StoryboardNode("coinShopNode", Cyvavio.ViewName.CoinShop);
		node14.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node14);

		Cyvavio.UI.StoryboardNode node15 = new Cyvavio.UI.StoryboardNode("Accountsb", Cyvavio.ViewName.AccountStoryboard);
		node15.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node15);

		// OnboardingSb can leave to Home, TournamentSb, ClientNode2 or PlayMode, always with
		// Reverse direction. It is also the initial node when ShouldShowFTUE is true.
		Cyvavio.UI.StoryboardNode node16 = new Cyvavio.UI.StoryboardNode("OnboardingSb", Cyvavio.ViewName.FTUEStoryboard);
		node16.NavigationBarHidden = true;
		node16.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node16.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Tournament_Push", "TournamentSb", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node16.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_JoinAFriend_Push", "ClientNode2", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node16.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_PlayMode_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node16.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_PlayMode_Push", "PlayMode", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));

		AddStoryboardNode(node16);

		Cyvavio.UI.StoryboardNode node17 = new Cyvavio.UI.StoryboardNode("ProfileCreationSb", Cyvavio.ViewName.OnboardingProfileCreatingStoryboard);
		node17.NavigationBarHidden = true;
		node17.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(node17);

		Cyvavio.UI.StoryboardNode node18 = new Cyvavio.UI.StoryboardNode("GuideNode", Cyvavio.ViewName.Guide);
		node18.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node18.UnwindSegueIdentifier = "Pop";

		AddStoryboardNode(node18);

		Cyvavio.UI.StoryboardNode node19 = new Cyvavio.UI.StoryboardNode("NotificationPromptNode", Cyvavio.ViewName.NotificationPrompt);
		node19.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "Home", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node19.UnwindSegueIdentifier = "Pop";
		// Hides only the back button and leaves the bar visible. Its one way out is the Pop segue
		// to Home.
		node19.NavigationBarBackButtonHidden = true;

		AddStoryboardNode(node19);

		// Runs after nodes 0 to 19 are registered and before node20 is added. When ShouldShowFTUE
		// is true, the graph starts on OnboardingSb; when false, it starts on Home. Both nodes
		// were already passed to AddStoryboardNode above.
		if (SceneDirector.Instance.ShouldShowFTUE)
		{
			SetInitialNode(node16);
		}
		else
		{
			SetInitialNode(node0);
		}


		// Reached through Acknowledgements_Push from both Home and AppSettings. Its one Pop goes
		// to AppSettings, and that identifier also serves as its unwind segue.
		Cyvavio.UI.StoryboardNode node20 = new Cyvavio.UI.StoryboardNode("AcknowledgementsNode", Cyvavio.ViewName.Acknowledgements);
		node20.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "AppSettings", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node20.UnwindSegueIdentifier = "Pop";

		AddStoryboardNode(node20);
	}
}
