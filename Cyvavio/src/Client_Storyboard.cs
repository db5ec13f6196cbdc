/*
 * Builds the client-side navigation graph. A waiting screen is the initial node; it pushes into
 * the embedded game storyboard, which can push one of two result storyboards, and both of those
 * lead back to waiting. Nodes and segues refer to each other only by key strings such as "Game2Sb"
 * and "ClientWait", so renaming a node means updating every string that names it.
 */
using Cyvavio.UI;
using UnityEngine;
using System;

public class Client_Storyboard : Storyboard {
	protected override void LoadStoryboard()
	{
		var clientWait = new StoryboardNode("ClientWait", "ClientWait_VC_OD");
		// "Push" fades forward into Game2Sb. "Pop" is an exit raised as Exit_Home_Pop and is also
		// the unwind, so backing out of waiting leaves through that exit.
		clientWait.AddSegueDescription(new StoryboardSegueDescription("Push", "Game2Sb", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		clientWait.AddSegueDescription(new StoryboardExitSegueDescription("Pop","Exit_Home_Pop"));
		clientWait.UnwindSegueIdentifier = "Pop";
		SetInitialNode(clientWait);
		var game2 = new StoryboardNode("Game2Sb", "GameV2_Storyboard_OD");
		game2.NavigationBarHidden = true;
		game2.NavigationBarBackButtonHidden = true;
		game2.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
		game2.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Lobby_Pop", "Exit_Home_Pop"));
		// These names match what GameV2_Storyboard's exits raise. For example, MatchSetup's "Pop"
		// raises Exit_PreGame_Pop, and here that name reverses to ClientWait.
		game2.AddSegueDescription(new StoryboardSegueDescription("Exit_PreGame_Pop", "ClientWait", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		game2.AddSegueDescription(new StoryboardSegueDescription("Pop", "ClientWait", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		// GameV2_Storyboard's GamePad raises one of these two names when a game ends, which picks
		// the results storyboard that comes next.
		game2.AddSegueDescription(new StoryboardSegueDescription("Exit_OpenPlay_Result_Push", "OpenPlayResults", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		game2.AddSegueDescription(new StoryboardSegueDescription("Exit_Tournament_Result_Push", "TournamentResults", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		AddStoryboardNode(game2);
		var openPlayResults = new StoryboardNode("OpenPlayResults", "OpenPlayGameResults_Storyboard_OD");
		openPlayResults.NavigationBarHidden = true;
		openPlayResults.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
		// Rematch reverses into Game2Sb and passes "MatchSetup" as the node to land on inside it,
		// which is GameV2_Storyboard's initial node.
		openPlayResults.AddSegueDescription(new StoryboardToStoryboardSegueDescription("Exit_Rematch_Pop", "Game2Sb", "MatchSetup", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		openPlayResults.AddSegueDescription(new StoryboardSegueDescription("Exit_Continue_Pop", "ClientWait",NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		AddStoryboardNode(openPlayResults);
		var tournamentResults = new StoryboardNode("TournamentResults", "GameResults_Storyboard_OD");
		tournamentResults.NavigationBarHidden = true;
		tournamentResults.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
		// GameResults_Storyboard's results and reward screens raise Exit_Continue_Pop from their
		// Continue_Pop exits, and here it fades back to ClientWait.
		tournamentResults.AddSegueDescription(new StoryboardSegueDescription("Exit_Continue_Pop", "ClientWait",NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		AddStoryboardNode(tournamentResults);
	}

}
