/*
 * Defines three nodes with the navigation bar hidden: chapter select as the entry, game results
 * and the garage. Results can exit home, continue back to chapter select, or enter a named node
 * inside that storyboard (MissionsNode or MatchSetup) through storyboard-to-storyboard segues. The
 * garage offers the same two continue routes.
 */
using Cyvavio.UI;
using System;

public class Tournament_Storyboard : Storyboard
{
	public Tournament_Storyboard() : base()
	{
	}
	protected override void LoadStoryboard()
	{
		var ChapterSelect = new StoryboardNode("TournamentLobbySb", "ChapterSelect_Storyboard_OD");

		ChapterSelect.NavigationBarHidden = true;
		ChapterSelect.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Pop", "Exit_PlayMode_Pop"));
		ChapterSelect.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
		ChapterSelect.AddSegueDescription(new StoryboardSegueDescription("Exit_Result_Push", "TournamentGameResultSb", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		SetInitialNode(ChapterSelect);

		var GameResult = new StoryboardNode("TournamentGameResultSb", "GameResults_Storyboard_OD");

		GameResult.NavigationBarHidden = true;
		GameResult.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
		GameResult.AddSegueDescription(new StoryboardSegueDescription("Exit_Continue_Pop", "TournamentLobbySb", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
		// Besides the storyboard key, this segue names an inner node, MissionsNode, with a reverse
		// fade.
		GameResult.AddSegueDescription(new StoryboardToStoryboardSegueDescription("Exit_Continue_Mission_Pop", "TournamentLobbySb", "MissionsNode", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		// The garage is reached with a Forward direction even though the identifier ends in Pop.
		GameResult.AddSegueDescription(new StoryboardSegueDescription("Exit_Garage_Pop", "GarageSbNodeKey" , NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
		GameResult.AddSegueDescription(new StoryboardToStoryboardSegueDescription("Exit_Rematch_Pop", "TournamentLobbySb", "MatchSetup",NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
			
		AddStoryboardNode(GameResult);

		var Garage = new StoryboardNode("GarageSbNodeKey", "Garage_Storyboard_OD");

		Garage.NavigationBarHidden = true;
		Garage.AddSegueDescription(new StoryboardSegueDescription("Exit_Continue_Pop", "TournamentLobbySb", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));
		Garage.AddSegueDescription(new StoryboardToStoryboardSegueDescription("Exit_Continue_Mission_Pop", "TournamentLobbySb", "MissionsNode", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Fade));

		AddStoryboardNode(Garage);
	}
}
