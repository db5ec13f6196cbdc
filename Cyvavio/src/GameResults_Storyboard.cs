/*
 * Builds the post-game results flow. A versus summary starts it and pushes to medals, loot drop or
 * results. Medals and loot drop can also skip ahead, and every path except the garage and share
 * branches ends on the results screen. The results and reward screens leave the storyboard through
 * exit segues: the first argument is the local segue name and the second is the name the embedding
 * node answers to. Nodes are built first and registered at the end, so a segue can name a node by
 * key before that node is constructed; Results_Push, for instance, names ResultNodeKey ahead of
 * its creation.
 */
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using System;

public class GameResults_Storyboard : Storyboard {
	protected override void LoadStoryboard()
	{
		var resultsVersus = new StoryboardNode("ResultVersusNodeKey", "ResultVersus_VC_OD");
		// Versus keeps the navigation bar but hides the back button. Every other node here that
		// sets the bar flag sets it hidden.
		resultsVersus.NavigationBarHidden = false;
		resultsVersus.NavigationBarBackButtonHidden = true;
		resultsVersus.AddSegueDescription(new StoryboardSegueDescription("Results_Push", "ResultNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		resultsVersus.AddSegueDescription(new StoryboardSegueDescription("Medals_Push", "MedalNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		resultsVersus.AddSegueDescription(new StoryboardSegueDescription("LootDrop_Push", "LootDropNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));

		var medals = new StoryboardNode("MedalNodeKey", "Medals_VC_OD");
		medals.NavigationBarHidden = true;
		medals.NavigationBarBackButtonHidden = true;
		// From medals the flow can go to loot drop, to messaging, or straight to results, so any
		// middle step can be skipped.
		medals.AddSegueDescription(new StoryboardSegueDescription("LootDrop_Push", "LootDropNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		medals.AddSegueDescription(new StoryboardSegueDescription("Messaging_Push", "MessagingNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		medals.AddSegueDescription(new StoryboardSegueDescription("Results_Push", "ResultNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));

		var lootDrop = new StoryboardNode("LootDropNodeKey", "LootDrop_VC_OD");
		lootDrop.NavigationBarHidden = true;
		lootDrop.NavigationBarBackButtonHidden = true;
		lootDrop.AddSegueDescription(new StoryboardSegueDescription("Messaging_Push", "MessagingNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		lootDrop.AddSegueDescription(new StoryboardSegueDescription("Results_Push", "ResultNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));

		var results = new StoryboardNode("ResultNodeKey", "Results_VC_OD");
		results.NavigationBarHidden = true;
		results.NavigationBarBackButtonHidden = true;
		// Each exit maps a local name to an outer one. Continue_Pop becomes Exit_Continue_Pop,
		// which Client_Storyboard's TournamentResults node turns into a reverse fade to
		// ClientWait; Home_Pop becomes Exit_Home_Pop.
		results.AddSegueDescription(new StoryboardExitSegueDescription("Home_Pop", "Exit_Home_Pop"));
		results.AddSegueDescription(new StoryboardExitSegueDescription("Continue_Pop", "Exit_Continue_Pop"));
		results.AddSegueDescription(new StoryboardExitSegueDescription("Continue_Mission_Pop", "Exit_Continue_Mission_Pop"));
		results.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Garage_Pop", "Exit_Garage_Pop"));
		results.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Rematch_Pop", "Exit_Rematch_Pop"));
		results.AddSegueDescription(new StoryboardSegueDescription("Reward_Push", "RewardNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		// Share is the only results segue that slides rather than fades.
		results.AddSegueDescription(new StoryboardSegueDescription("Share_Push", "ComingSoonNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));

		// Share's coming-soon screen keeps the navigation bar, whose back returns to results.
		var comingSoon = new StoryboardNode("ComingSoonNodeKey", "ComingSoon_VC_OD");

		var reward = new StoryboardNode("RewardNodeKey", "Reward_VC_OD");
		reward.NavigationBarHidden = true;
		reward.NavigationBarBackButtonHidden = true;
		// Reward offers only the home and continue exits, raising the same outer names as results.
		reward.AddSegueDescription(new StoryboardExitSegueDescription("Home_Pop", "Exit_Home_Pop"));
		reward.AddSegueDescription(new StoryboardExitSegueDescription("Continue_Pop", "Exit_Continue_Pop"));

		var msgSurface = new StoryboardNode("MessagingNodeKey", "MessagingSurface_VC");
		msgSurface.NavigationBarHidden = true;
		msgSurface.NavigationBarBackButtonHidden = true;
		// Messaging's only way onward is to results.
		msgSurface.AddSegueDescription(new StoryboardSegueDescription("Results_Push", "ResultNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));

		var garageSb = new StoryboardNode("GarageSb", ViewName.GarageStoryboard);
		garageSb.NavigationBarHidden = true;
		// A "Pop" from the garage leaves the whole results flow as Exit_Home_Pop. A garage segue
		// named Exit_Home_Pop instead stays local and slides to results.
		garageSb.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Exit_Home_Pop"));
		garageSb.AddSegueDescription(new StoryboardSegueDescription("Exit_Home_Pop", "ResultNodeKey", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
		// Results reaches the garage node with a reverse slide.
		results.AddSegueDescription(new StoryboardSegueDescription("Garage_Push", "GarageSb", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));

		// Versus becomes the initial node instead of being added. The other seven nodes are
		// registered below.
		SetInitialNode(resultsVersus);
		AddStoryboardNode(results);
		AddStoryboardNode(medals);
		AddStoryboardNode(lootDrop);
		AddStoryboardNode(reward);
		AddStoryboardNode(comingSoon);
		AddStoryboardNode(msgSurface);
		AddStoryboardNode(garageSb);
	}
}
