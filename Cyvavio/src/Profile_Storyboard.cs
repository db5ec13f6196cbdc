/// <summary>
/// Builds the profile section's navigation graph. LoadStoryboard creates one node per screen,
/// pairing a node name with a view identifier string, adds outgoing segues that name their target
/// node by that string, and registers each node. ProfileHome is set as the starting node and opens
/// the avatar, medals, name-change and account screens through Forward Fade segues. Every other
/// node has at least one Reverse segue leading back. The two account entries are nested storyboards
/// with the bar hidden, and they leave through Exit_Home_Pop with a Slide. A target string must
/// equal a node name exactly, including case, or the segue points at nothing in this map.
/// </summary>
public class Profile_Storyboard : Cyvavio.UI.Storyboard
{
	public Profile_Storyboard()
		: base()
	{
	}

	/// <summary>
	/// Only builds nodes and hands them to SetInitialNode or AddStoryboardNode. Adding a screen
	/// takes two steps: register a node below, and give some existing node a segue whose target
	/// string equals the new node's name.
	/// </summary>
	protected override void LoadStoryboard()
	{
		// The second argument is a view identifier string, while the root map passes
		// Cyvavio.ViewName values. The first argument is the name that every target string in this
		// file refers to.
		Cyvavio.UI.StoryboardNode node0 = new Cyvavio.UI.StoryboardNode("ProfileHome", "ProfileHome_VC_OD");
		node0.NavigationBarHidden = false;
		node0.NavigationBarBackButtonHidden = false;
		// Each description lists, in order, the segue identifier, the target node name, the
		// direction and the animation. Identifier and target are separate strings. For example,
		// AvatarSelect_Push lands on AvatarSelect, but AvatarSpecial_Push lands on
		// AvatarDailySelect, so read the target, not the identifier.
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("AvatarSelect_Push", "AvatarSelect", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("AvatarDetail_Push", "AvatarDetail", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("ProfileMedals_Push", "ProfileMedals", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		// Accounts_Push and ManageAccounts_Push target the nested storyboard nodes
		// AccountStoryboard and ManageAccountStoryboard, not single screens.
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Accounts_Push", "AccountStoryboard", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("ManageAccounts_Push", "ManageAccountStoryboard", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("SavedAccounts_Push", "SavedAccounts", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node0.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("NameChange_Push", "NameChange", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		// ProfileHome becomes the starting node through this call and is never passed to
		// AddStoryboardNode in this method. Moving or dropping this line changes where the section
		// opens.
		SetInitialNode(node0);

		Cyvavio.UI.StoryboardNode node1 = new Cyvavio.UI.StoryboardNode("AvatarSelect", "ProfileAvatarSelect_VC_OD");
		node1.NavigationBarHidden = false;
		node1.NavigationBarBackButtonHidden = false;
		// Repeats ProfileHome's AvatarDetail_Push identifier with the same target node.
		node1.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("AvatarDetail_Push", "AvatarDetail", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node1.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "AvatarDetail", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(node1);

		Cyvavio.UI.StoryboardNode node2 = new Cyvavio.UI.StoryboardNode("AvatarDetail", "ProfileAvatarDetail_VC_OD");
		node2.NavigationBarHidden = false;
		node2.NavigationBarBackButtonHidden = false;
		node2.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("AvatarSelect_Push", "AvatarSelect", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		// AvatarDetail is the hub for three avatar sub-screens: AvatarColorSelect, AvatarEquip and
		// AvatarDailySelect. Each of them defines a single Pop segue back to AvatarDetail.
		node2.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("AvatarColor_Push", "AvatarColorSelect", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node2.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("AvatarEquip_Push", "AvatarEquip", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node2.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("AvatarSpecial_Push", "AvatarDailySelect", Cyvavio.UI.NavigationSegueDirection.Forward, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));
		node2.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "ProfileHome", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(node2);

		// Only ProfileHome has a segue to this node, and its one Pop leads back there.
		Cyvavio.UI.StoryboardNode node3 = new Cyvavio.UI.StoryboardNode("ProfileMedals", "ProfileMedals_VC_OD");
		node3.NavigationBarHidden = false;
		node3.NavigationBarBackButtonHidden = false;
		node3.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "ProfileHome", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(node3);

		Cyvavio.UI.StoryboardNode node4 = new Cyvavio.UI.StoryboardNode("AvatarColorSelect", "ProfileAvatarColor_VC_OD");
		node4.NavigationBarHidden = false;
		node4.NavigationBarBackButtonHidden = false;
		node4.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "AvatarDetail", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(node4);

		Cyvavio.UI.StoryboardNode node5 = new Cyvavio.UI.StoryboardNode("AvatarEquip", "ProfileAvatarEquip_VC_OD");
		node5.NavigationBarHidden = false;
		node5.NavigationBarBackButtonHidden = false;
		node5.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "AvatarDetail", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(node5);

		Cyvavio.UI.StoryboardNode node6 = new Cyvavio.UI.StoryboardNode("AvatarDailySelect", "ProfileAvatarSpecial_VC_OD");
		node6.NavigationBarHidden = false;
		node6.NavigationBarBackButtonHidden = false;
		node6.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "AvatarDetail", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(node6);

		// Unlike the single screens, this nested storyboard hides the bar and leaves the
		// back-button flag unset. Its only exit is Exit_Home_Pop with Slide, back to ProfileHome.
		Cyvavio.UI.StoryboardNode node7 = new Cyvavio.UI.StoryboardNode("AccountStoryboard", "Account_Storyboard_OD");
		node7.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "ProfileHome", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node7.NavigationBarHidden = true;

		AddStoryboardNode(node7);

		Cyvavio.UI.StoryboardNode node8 = new Cyvavio.UI.StoryboardNode("ManageAccountStoryboard", "ManageAccount_Storyboard_OD");
		node8.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Exit_Home_Pop", "ProfileHome", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		node8.NavigationBarHidden = true;

		AddStoryboardNode(node8);

		Cyvavio.UI.StoryboardNode node9 = new Cyvavio.UI.StoryboardNode("SavedAccounts", "AccountsSavedAccounts_VC_OD");
		node9.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "ProfileHome", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		// Both identifiers lead to ProfileHome with the same direction and animation.
		// DriverSwitch_Sucess_Pop is matched as spelled, so any code that names it must use the
		// same spelling.
		node9.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("DriverSwitch_Sucess_Pop", "ProfileHome", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		// Names one of the identifiers added just above. If that segue is renamed, this string
		// must change with it.
		node9.UnwindSegueIdentifier = "Pop";

		AddStoryboardNode(node9);

		Cyvavio.UI.StoryboardNode node10 = new Cyvavio.UI.StoryboardNode("NameChange", "AccountChangeName_VC_OD");
		node10.AddSegueDescription(new Cyvavio.UI.StoryboardSegueDescription("Pop", "ProfileHome", Cyvavio.UI.NavigationSegueDirection.Reverse, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide));
		// Matches the Pop segue added on the line above. This node and SavedAccounts are the only
		// nodes here that set an unwind identifier.
		node10.UnwindSegueIdentifier = "Pop";

		AddStoryboardNode(node10);
	}
}
