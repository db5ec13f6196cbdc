/*
 * Builds the onboarding navigation graph as StoryboardNode objects, each keyed by a string id and
 * tied to a view-controller name. Segues point to their targets by those same id strings, so
 * renaming an id means changing every segue that targets it. Pushes go forward to another node.
 * Pops use NavigationSegueDirection.Reverse together with UnwindSegueIdentifier. Exit segues name
 * no target node at all. The flow runs start screen, sound check, welcome, then charge prompt and
 * profile choice, and from there through either profile creation or login to the later nodes.
 */
using UnityEngine;
using Cyvavio.UI;

public class FTUE_Storyboard : Storyboard
{
  /// <summary>
  /// Node ids are local strings rather than constants; segues find their target only by a matching
  /// string, so a typo fails silently at registration time.
  /// </summary>
  protected override void LoadStoryboard()
  {

    //
    // Constants
    //
    string ONBOARDING_INTRO_VIDEO_SB = "OnboardingIntroVideoSb";
    string ONBOARDING_START_SCREEN_SB = "OnboardingStartScreenSb";
    string ONBOARDING_TURNON_SOUND_NODE_SB = "OnboardingTurnonSoundNodeSb";
    string ONBOARDING_WELCOME_SB = "OnboardingWelcomeSb";
    string ONBOARDING_PROMPT_CHARGE_SB = "OnboardingPromptChargeSb";
    string ONBOARDING_PROFILE_CHOICE_SB = "OnboardingProfileChoiceSb";
    string ONBOARDING_PROFILE_CREATE_SB = "OnboardingProfileCreateSb";
    string ONBOARDING_FIRST_COMMANDER_PROMPT_SB = "OnboardingFirstCommanderPromptSb";
    string ONBOARDING_ACCOUNT_LOGIN_SB = "OnboardingAccountLoginSb";
    string ONBOARDING_WELCOME_COMMANDER_SB = "WelcomeCommander";
    string GUIDE_SB = "OnboardingGuideSb";


    // intro video node
    StoryboardNode nodeIntroVideo = new StoryboardNode(ONBOARDING_INTRO_VIDEO_SB, "OnboardingIntroVideo_VC_OD");
    nodeIntroVideo.NavigationBarBackButtonHidden = true;
    nodeIntroVideo.NavigationBarHidden = true;
    nodeIntroVideo.AddSegueDescription(new StoryboardSegueDescription("StartScreen_Push", ONBOARDING_START_SCREEN_SB));


    // start screen node
    StoryboardNode nodeStartScreen = new StoryboardNode(ONBOARDING_START_SCREEN_SB, "OnboardingStartScreen_VC_OD");
    nodeStartScreen.NavigationBarBackButtonHidden = true;
    nodeStartScreen.NavigationBarHidden = true;
    nodeStartScreen.AddSegueDescription(new StoryboardSegueDescription("SoundCheck_Push", ONBOARDING_TURNON_SOUND_NODE_SB));

    // Registering the node before SetInitialNode means the root is a node the storyboard already
    // holds; the flow therefore starts at the start screen.
    AddStoryboardNode(nodeStartScreen);

    // set the root node
    SetInitialNode(nodeStartScreen);


    // sound check node
    StoryboardNode nodeTurnOnSound = new StoryboardNode(ONBOARDING_TURNON_SOUND_NODE_SB, "OnboardingTurnonSound_VC_OD");
    nodeTurnOnSound.NavigationBarBackButtonHidden = true;
    nodeTurnOnSound.NavigationBarHidden = true;
    nodeTurnOnSound.AddSegueDescription(new StoryboardSegueDescription("Welcome_Push", ONBOARDING_WELCOME_SB));

    AddStoryboardNode(nodeTurnOnSound);


    // welcome node
    StoryboardNode nodeWelcome = new StoryboardNode(ONBOARDING_WELCOME_SB , "OnboardingWelcome_VC_OD");
    nodeWelcome.NavigationBarBackButtonHidden = true;
    nodeWelcome.NavigationBarHidden = true;
    // Exit segues pass the identifier twice and no node id. Unlike the other segues, they do not
    // name a node in this graph as their target.
    nodeWelcome.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop") );
    nodeWelcome.AddSegueDescription(new StoryboardSegueDescription("VehicleDiagnostics_Push", ONBOARDING_PROMPT_CHARGE_SB));
    nodeWelcome.AddSegueDescription(new StoryboardSegueDescription("Guide_Push", GUIDE_SB));

    AddStoryboardNode( nodeWelcome );

    // Guide Node
    StoryboardNode nodeGuide = new StoryboardNode(GUIDE_SB, "Guide_VC_OD");
    // "Pop" runs in reverse back to the welcome node, and naming it as the unwind identifier lets
    // back navigation from the guide use this segue.
    nodeGuide.AddSegueDescription(new StoryboardSegueDescription("Pop", ONBOARDING_WELCOME_SB, NavigationSegueDirection.Reverse) );
    nodeGuide.UnwindSegueIdentifier = "Pop";
    AddStoryboardNode(nodeGuide);

    // node
    StoryboardNode nodePromptCharge = new StoryboardNode(ONBOARDING_PROMPT_CHARGE_SB, "OnboardingPromptCharge_VC_OD");
    nodePromptCharge.NavigationBarHidden = true;
    nodePromptCharge.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop") );
    nodePromptCharge.AddSegueDescription(new StoryboardExitSegueDescription("Tournament_Push", "Tournament_Push"));
    nodePromptCharge.AddSegueDescription(new StoryboardSegueDescription("ProfileChoice_Push", ONBOARDING_PROFILE_CHOICE_SB));

    AddStoryboardNode(nodePromptCharge);


    // profile create choice
    StoryboardNode nodeProfileChoice = new StoryboardNode(ONBOARDING_PROFILE_CHOICE_SB, "OnboardingProfileCreationHome_VC_OD");
    nodeProfileChoice.NavigationBarBackButtonHidden = true;
    nodeProfileChoice.NavigationBarHidden = true;
    nodeProfileChoice.AddSegueDescription(new StoryboardSegueDescription("CreateProfile_Push", ONBOARDING_PROFILE_CREATE_SB));
    nodeProfileChoice.AddSegueDescription(new StoryboardSegueDescription("LoginProfile_Push", ONBOARDING_ACCOUNT_LOGIN_SB));


    AddStoryboardNode(nodeProfileChoice);


    // node
    StoryboardNode nodeProfileCreateNewDriver = new StoryboardNode(ONBOARDING_PROFILE_CREATE_SB, "OnboardingProfileCreationNewDriver_VC_OD");
    // This is one of the few nodes that keeps its back button visible. Its "Pop" unwind reverses
    // to the profile choice node.
    nodeProfileCreateNewDriver.NavigationBarBackButtonHidden = false;
    nodeProfileCreateNewDriver.UnwindSegueIdentifier = "Pop";

    // The same identifier can mean different things per node. Here "Tournament_Push" moves to the
    // first-commander node inside this graph, while on the charge-prompt node it is an exit segue.
    nodeProfileCreateNewDriver.AddSegueDescription(new StoryboardSegueDescription("Tournament_Push", ONBOARDING_FIRST_COMMANDER_PROMPT_SB));
    nodeProfileCreateNewDriver.AddSegueDescription(new StoryboardSegueDescription("Welcome_Push", ONBOARDING_WELCOME_COMMANDER_SB));
    nodeProfileCreateNewDriver.AddSegueDescription(new StoryboardSegueDescription("Pop", ONBOARDING_PROFILE_CHOICE_SB, NavigationSegueDirection.Reverse));
    nodeProfileCreateNewDriver.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop"));

    AddStoryboardNode(nodeProfileCreateNewDriver);


    // node
    StoryboardNode nodeFirstCommanderPrompt = new StoryboardNode(ONBOARDING_FIRST_COMMANDER_PROMPT_SB, "Tournament_Storyboard_OD");
    // The node has only exit segues and no in-graph targets, so reaching it ends navigation within
    // this storyboard.
    nodeFirstCommanderPrompt.NavigationBarBackButtonHidden = true;
    nodeFirstCommanderPrompt.NavigationBarHidden = true;
    nodeFirstCommanderPrompt.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop")); 
    nodeFirstCommanderPrompt.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Pop", "Exit_PlayMode_Pop"));


    AddStoryboardNode( nodeFirstCommanderPrompt);


    // node
    StoryboardNode nodeProfileDriverLogin = new StoryboardNode(ONBOARDING_ACCOUNT_LOGIN_SB, "OnboardingAccountLogin_Storyboard_OD");
    // Although it shares its name with the exit segues elsewhere, "Exit_Home_Pop" here is an
    // ordinary segue to the welcome-commander node.
    nodeProfileDriverLogin.AddSegueDescription(new StoryboardSegueDescription("Exit_Home_Pop", ONBOARDING_WELCOME_COMMANDER_SB));
    nodeProfileDriverLogin.AddSegueDescription(new StoryboardSegueDescription("Pop", ONBOARDING_PROFILE_CHOICE_SB, NavigationSegueDirection.Reverse) );
    nodeProfileDriverLogin.UnwindSegueIdentifier = "Pop";
    nodeProfileDriverLogin.NavigationBarHidden = true;

    AddStoryboardNode( nodeProfileDriverLogin);


    // node
    StoryboardNode nodeWelcomeCommander = new StoryboardNode(ONBOARDING_WELCOME_COMMANDER_SB, "WelcomeCommander_VC_OD");
    // This node can be reached from both profile creation and login. It offers one in-graph push
    // to the first-commander node plus four exits.
    nodeWelcomeCommander.NavigationBarBackButtonHidden = true;
    nodeWelcomeCommander.NavigationBarHidden = true;
    nodeWelcomeCommander.AddSegueDescription(new StoryboardSegueDescription("Tournament_Push", ONBOARDING_FIRST_COMMANDER_PROMPT_SB));
    nodeWelcomeCommander.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Home_Pop", "Exit_Home_Pop")); 
    nodeWelcomeCommander.AddSegueDescription(new StoryboardExitSegueDescription("Exit_Tournament_Push", "Exit_Tournament_Push"));
    nodeWelcomeCommander.AddSegueDescription(new StoryboardExitSegueDescription("Exit_JoinAFriend_Push", "Exit_JoinAFriend_Push"));
    nodeWelcomeCommander.AddSegueDescription(new StoryboardExitSegueDescription("Exit_PlayMode_Push", "Exit_PlayMode_Push"));

    AddStoryboardNode( nodeWelcomeCommander );
  }

}
