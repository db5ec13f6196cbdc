/*
 * Builds the in-game flow. Match setup starts it and pushes to a track scan, and the scan pushes
 * to either the standard or the SDK gamepad. Screens leave the storyboard through exit segues
 * whose outer names, such as Exit_PreGame_Pop, Exit_Home_Pop and Exit_OpenPlay_Result_Push, match
 * segues on Client_Storyboard's Game2Sb node. Views are named with ViewName members rather than
 * string literals.
 */
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using System;

public class GameV2_Storyboard : Storyboard {
  protected override void LoadStoryboard()
  {
    var matchSetup = new StoryboardNode("MatchSetup", ViewName.MatchSetup);
    matchSetup.NavigationBarHidden = false;
    matchSetup.NavigationBarBackButtonHidden = false;
    // "Pop" and "Exit_PreGame_Pop" both raise Exit_PreGame_Pop, and "Pop" is also the unwind.
    // Backing out of setup and an explicit pre-game exit therefore leave the same way, which
    // Client_Storyboard maps to ClientWait.
    matchSetup.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Exit_PreGame_Pop"));
    // Pop_Client raises a separate outer name, Exit_Lobby_Client_Pop.
    matchSetup.AddSegueDescription(new StoryboardExitSegueDescription("Pop_Client", "Exit_Lobby_Client_Pop"));
    matchSetup.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    matchSetup.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Pop", "Exit_PlayMode_Pop"));
    matchSetup.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PreGame_Pop", "Exit_PreGame_Pop"));
    matchSetup.AddSegueDescription(new StoryboardExitSegueDescription("Exit_GameModeSelect_Pop", "Exit_GameModeSelect_Pop"));
    matchSetup.AddSegueDescription(new StoryboardSegueDescription("Push", "TrackScan", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Slide));
    matchSetup.UnwindSegueIdentifier = "Pop";
    SetInitialNode(matchSetup);

    var trackScan = new StoryboardNode("TrackScan", ViewName.TrackScan);
    trackScan.NavigationBarHidden = false;
    trackScan.NavigationBarBackButtonHidden = false;
    // The two push segues pick between the standard and the SDK gamepad from the same scan screen.
    trackScan.AddSegueDescription(new StoryboardSegueDescription("Push", "GamePad", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    trackScan.AddSegueDescription(new StoryboardSegueDescription("Push_Sdk", "SdkGamePad", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    // Unlike setup, the scan's "Pop" stays inside this storyboard and slides back to MatchSetup.
    trackScan.AddSegueDescription(new StoryboardSegueDescription("Pop", "MatchSetup", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    trackScan.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    trackScan.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Pop", "Exit_PlayMode_Pop"));
    trackScan.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(trackScan);


    var gamePadVC = new StoryboardNode("GamePad", ViewName.GamePad);
    gamePadVC.NavigationBarHidden = true;
    gamePadVC.NavigationBarBackButtonHidden = true;
    gamePadVC.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    gamePadVC.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Pop", "Exit_PlayMode_Pop"));
    // A game ends by raising one of two exit names. Game2Sb maps Exit_OpenPlay_Result_Push to
    // OpenPlayResults and Exit_Tournament_Result_Push to TournamentResults.
    gamePadVC.AddSegueDescription(new StoryboardExitSegueDescription("OpenPlay_Push", "Exit_OpenPlay_Result_Push"));
    gamePadVC.AddSegueDescription(new StoryboardExitSegueDescription("Tournament_Push", "Exit_Tournament_Result_Push"));
    AddStoryboardNode(gamePadVC);

    var sdkGamePadVC = new StoryboardNode("SdkGamePad", ViewName.SdkGamePad);
    sdkGamePadVC.NavigationBarHidden = true;
    sdkGamePadVC.NavigationBarBackButtonHidden = true;
    sdkGamePadVC.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    // The SDK gamepad has no result exits. Besides going home, it can only slide back to
    // TrackScan.
    sdkGamePadVC.AddSegueDescription(new StoryboardSegueDescription("Pop", "TrackScan", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));
    AddStoryboardNode(sdkGamePadVC);
  }

}
