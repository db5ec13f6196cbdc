/*
 * Builds a game flow that starts on a placement screen, pushes to a versus screen, and from there
 * goes into one of three gamepad screens. Each gamepad leaves the storyboard by raising
 * Exit_Result_Push for its "Push" and Exit_Home_Pop for going home, so the screen that follows the
 * game is not defined here.
 */
using Cyvavio.UI;
using UnityEngine;
using System;

public class Game_Storyboard : Storyboard {
  protected override void LoadStoryboard()
  {
    var placePush = new StoryboardNode("PlacePush", "PlacePlusPush_VC_OD");
    // "Pop", which is also the unwind, raises Exit_Lobby_Tail_Pop. Pop_Client raises
    // Exit_Lobby_Client_Pop, the same outer name that GameV2_Storyboard's MatchSetup uses.
    placePush.AddSegueDescription(new StoryboardExitSegueDescription("Pop", "Exit_Lobby_Tail_Pop"));
    placePush.AddSegueDescription(new StoryboardExitSegueDescription("Pop_Client", "Exit_Lobby_Client_Pop"));
    placePush.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    placePush.AddSegueDescription(new StoryboardSegueDescription("Push", "Versus", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    placePush.UnwindSegueIdentifier = "Pop";

    var versus = new StoryboardNode("Versus", "Versus_VC_OD");
    // Versus sets only the back button hidden and leaves the bar's visibility at the node default.
    versus.NavigationBarBackButtonHidden = true;
    // "Push" and "Push_Gamepad" lead to two different gamepad views, Gamepad and Gamepad2, and
    // both fade forward.
    versus.AddSegueDescription(new StoryboardSegueDescription("Push", "Gamepad", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    versus.AddSegueDescription(new StoryboardSegueDescription("Push_Gamepad", "Gamepad2", NavigationSegueDirection.Forward, SegueAnimationTransition.AnimationType.Fade));
    versus.AddSegueDescription(new StoryboardSegueDescription("Push_SDK", "Gamepad_SDK", NavigationSegueDirection.Reverse, SegueAnimationTransition.AnimationType.Slide));

    var gamepad = new StoryboardNode("Gamepad", "GamepadInput_VC_OD");
    gamepad.NavigationBarHidden = true;
    gamepad.NavigationBarBackButtonHidden = true;
    gamepad.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    gamepad.AddSegueDescription(new StoryboardExitSegueDescription("Push", "Exit_Result_Push"));
    
    var gamepad2 = new StoryboardNode("Gamepad2", "GamepadVC_OD");
    gamepad2.NavigationBarHidden = true;
    gamepad2.NavigationBarBackButtonHidden = true;
    gamepad2.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    gamepad2.AddSegueDescription(new StoryboardExitSegueDescription("Push", "Exit_Result_Push"));

    var gamepadSDK = new StoryboardNode("Gamepad_SDK", "GamepadSDKVC_OD");
    gamepadSDK.NavigationBarHidden = true;
    // The SDK gamepad hides the bar but, unlike the other two gamepads, does not set its back
    // button hidden.
    gamepadSDK.NavigationBarBackButtonHidden = false;
    gamepadSDK.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));
    gamepadSDK.AddSegueDescription(new StoryboardExitSegueDescription("Push", "Exit_Result_Push"));

    // Placement is the initial node; versus and the three gamepads are only added.
    SetInitialNode(placePush);
    AddStoryboardNode(versus);
    AddStoryboardNode(gamepad);
    AddStoryboardNode(gamepad2);
    AddStoryboardNode(gamepadSDK);
  }
}
