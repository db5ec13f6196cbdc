using System;
using System.Collections.Generic;

using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameState;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.Audio;

/// <summary>
/// Maps each screen's requested music transition to the audio engine's music state, switching music
/// as soon as a navigation transition starts.
/// </summary>
public class MusicDirector : IGameDirector
{
	/// <summary>
	/// Filled once by the static constructor; a transition type with no entry here only logs a
	/// warning and leaves the current music playing.
	/// </summary>
	static Dictionary<MusicTransitionType, Musicstate> musicTransitions;

	public MusicDirector()
	{
	}

	public void Initialize()
	{
		GameManager.NavigationController.OnTransitionStarted += HandleTransitionStarted;
	}

	public void HandleTransitionStarted(ViewController src, ViewController dest, NavigationDirection dir)
	{
		MusicComponent musicComponent;
		// Unity objects convert to bool, so this is false when the incoming view has no
		// MusicComponent, and the music is then left unchanged.
		if( musicComponent = dest.GetComponent<MusicComponent>() )	//finding MusicComponents on new views being transitioned in
		{
			Musicstate transitingToMusic;
			// TryGetValue avoids an exception for a transition type that has no entry in the
			// table.
			if( musicTransitions.TryGetValue( musicComponent.MusicTransition, out transitingToMusic ) )
			{
				GameAudioClient.SetMusicState( transitingToMusic );
			}
			else
			{
				DAS.Warn( "MusicDirector.HandleTransitionStarted", "Missing Enum " + musicComponent.MusicTransition.ToString() );
			}
		}
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each transition type may appear only once here.
	/// </summary>
	static MusicDirector()
	{
		musicTransitions = new Dictionary<MusicTransitionType, Musicstate>();
		// Both None and Original map to silence.
		musicTransitions.Add( MusicTransitionType.None, Musicstate.Silent );
		musicTransitions.Add( MusicTransitionType.Original, Musicstate.Silent );
		musicTransitions.Add( MusicTransitionType.Lobby, Musicstate.Lobby );
		musicTransitions.Add( MusicTransitionType.Garage, Musicstate.Garage );
		musicTransitions.Add( MusicTransitionType.Options, Musicstate.Options );
		musicTransitions.Add( MusicTransitionType.Pr_Apollo, Musicstate.Pr_Apollo );
		musicTransitions.Add( MusicTransitionType.Pr_Breach, Musicstate.Pr_Breach );
		musicTransitions.Add( MusicTransitionType.Pr_Gaston, Musicstate.Pr_Gaston );
		musicTransitions.Add( MusicTransitionType.Pr_Oblivion, Musicstate.Pr_Oblivion );
		musicTransitions.Add( MusicTransitionType.Pr_Sniper, Musicstate.Pr_Sniper );
		musicTransitions.Add( MusicTransitionType.Pr_Vice, Musicstate.Pr_Vice );
		musicTransitions.Add( MusicTransitionType.Prerace, Musicstate.Prerace );
		musicTransitions.Add( MusicTransitionType.Preraceend, Musicstate.Preraceend );
		musicTransitions.Add( MusicTransitionType.Race, Musicstate.Race );
		musicTransitions.Add( MusicTransitionType.Race_Calm, Musicstate.Race_Calm );
		musicTransitions.Add( MusicTransitionType.Turningpoint, Musicstate.Turningpoint );
		musicTransitions.Add( MusicTransitionType.Turningpoint2, Musicstate.Turningpoint2 );
		musicTransitions.Add( MusicTransitionType.Tp_Miniboss, Musicstate.Tp_Miniboss );
		musicTransitions.Add( MusicTransitionType.Tp_Finalboss, Musicstate.Tp_Finalboss );
		musicTransitions.Add( MusicTransitionType.Racewin, Musicstate.Racewin );
		musicTransitions.Add( MusicTransitionType.Racelose, Musicstate.Racelose );
		musicTransitions.Add( MusicTransitionType.Ragemode, Musicstate.Ragemode );
		musicTransitions.Add( MusicTransitionType.Ragemode_Freewheel, Musicstate.Ragemode_Freewheel );
		musicTransitions.Add( MusicTransitionType.Ragemode_X52, Musicstate.Ragemode_X52 );
	}
}
