/*
 * Welcome screen that shows the local player's name and avatar and moves on through segues. While
 * transitioning in, it requests profile data, subscribes to profile and avatar updates, and fills
 * both at once. Once transitioned in, the start button leads to play mode or to tournament
 * depending on the training feature gate, and the join button silences voice events before leading
 * to join-a-friend. ViewPush removes the profile handlers, logs an onboarding event for each known
 * identifier and then performs the segue.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio;
using Cyvavio.DriveEngine;
using Cyvavio.Core.UI.Navigation;

public class WelcomeCommander_VC_OD : ViewController 
{
	[SerializeField]
	private OverdriveButton _JoinButton;
	[SerializeField]
	private OverdriveButton _StartButton;
	[SerializeField]
	private UnityEngine.UI.Text _PlayerName;
	[SerializeField]
	private AvatarPaperDollController _PlayerAvatar;

    private bool _voCancelled;

	[DevButton]
	private bool ToggleTrainingModule()
	{
		return ApplicationServices.ToggleTrainingModule();
	}

	protected override void WillTransitionIn()
	{
		base.WillTransitionIn();
		ApplicationServices.ProfileService.RequestProfileData();
		ApplicationServices.ProfileService.OnLocalProfileUpdated += UpdateName;	
		ApplicationServices.ProfileService.OnLocalProfileAvatarPaperDollUpdated += UpdateAvatar;

		// Calling both updaters directly shows the current profile before any update event
		// arrives.
		UpdateName();
		UpdateAvatar();
		
		_PlayerAvatar.Flip();
	}

	protected override void DidTransitionIn()
	{
		base.DidTransitionIn();

		// The gate is read once and captured by the lambda, so a later change to it does not alter
		// where start leads on this screen.
		bool isTrainingEnabled = ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Training_Module);

		_StartButton.onClick.AddListener(()=> {
			if(isTrainingEnabled)
				ViewPush("Exit_PlayMode_Push");
			else 
				ViewPush("Exit_Tournament_Push");
		});
		
		_JoinButton.onClick.AddListener(()=> {

            CancelVO();
			ViewPush("Exit_JoinAFriend_Push");
		});
	}

	private void ViewPush(string identifier)
	{	
		// Removing the handlers added in WillTransitionIn stops profile updates from reaching this
		// screen once it segues away.
		ApplicationServices.ProfileService.OnLocalProfileUpdated -= UpdateName;	
		ApplicationServices.ProfileService.OnLocalProfileAvatarPaperDollUpdated -= UpdateAvatar;

		switch(identifier)
		{
			case "Exit_JoinAFriend_Push":
				DAS.Event("onboarding.to_joinafriend", "");
				break;
			case "Exit_Tournament_Push":
				DAS.Event("onboarding.to_tournament", "");
				break;
			case "Exit_PlayMode_Push":
				DAS.Event("onboarding.to_playmode", "");
				break;
		}

		PerformSegueWithIdentifier(identifier);	
	}

    private void CancelVO()
    {
        // The flag stops PlayMultiPlayInstructionVO from posting its event if that routine is
        // still in its half-second wait.
        _voCancelled = true;
        Cyvavio.ApplicationServices.EmotionService.PostSilenceEverythingEvent();
    }

    private IEnumerator PlayMultiPlayInstructionVO()
    {
        yield return new WaitForSeconds(0.5f);
        if (!_voCancelled)
        {
            Cyvavio.ApplicationServices.EmotionService.PostPublicAddressEmotionEvent(Cyvavio.DriveEngine.EmotionService.PublicAddressEmotionEvent.Multiplayer_Preview);
        }
    }

	private void UpdateName()
	{
		ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
		// An empty name clears the label; any other name is uppercased with an exclamation mark,
		// so "ace" becomes "ACE!".
		if(profile.GetName() != String.Empty)
		{
			_PlayerName.text = (profile.GetName() + "!").ToUpper();
		}
		else
		{
			_PlayerName.text = String.Empty;
		}
	}

	private void UpdateAvatar()
	{
		ProfileData profile = ApplicationServices.ProfileService.GetLocalProfile();
		_PlayerAvatar.ConfigureAvatar(profile.GetAvatarPaperDollData() , AvatarPaperDollController.AvatarRigType.FullBody);
	}
}
