/*
 * Switches the game's music state whenever navigation starts moving to a view that carries a
 * MusicComponent. Initialize subscribes to the navigation controller, so it must run after
 * GameManager.NavigationController is set. On each transition, the component's transition type is
 * looked up in a static table that the static constructor builds once. The matching music state is
 * then passed to the audio client. Views without the component leave the music unchanged.
 */
using System;
using System.Collections.Generic;

using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameState;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.Audio;

public class MusicDirector : IGameDirector
{
	/// <summary>
	/// Filled once by the static constructor before any instance exists and only read afterward.
	/// Stop and Silence both map to the silent state.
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
		// The assignment yields the component, and Unity's object truth test runs the branch only
		// when dest has one.
		if( musicComponent = dest.GetComponent<MusicComponent>() )	//finding MusicComponents on new views being transitioned in
		{
			Musicstate transitingToMusic;
			// A transition type missing from the table only logs a warning and keeps the current
			// music.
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

	static MusicDirector()
	{
		// Dictionary.Add throws on a duplicate key, so each transition type may appear only once
		// below.
		musicTransitions = new Dictionary<MusicTransitionType, Musicstate>();
		musicTransitions.Add( MusicTransitionType.Stop, Musicstate.Silent );
		musicTransitions.Add( MusicTransitionType.Silence, Musicstate.Silent );
		musicTransitions.Add( MusicTransitionType.Lobby, Musicstate.Lobby );
		musicTransitions.Add( MusicTransitionType.Garage, Musicstate.Garage );
		musicTransitions.Add( MusicTransitionType.Options, Musicstate.Options );
		musicTransitions.Add( MusicTransitionType.PreGame_Apollo, Musicstate.Pr_Apollo );
		musicTransitions.Add( MusicTransitionType.PreGame_Breach, Musicstate.Pr_Breach );
		musicTransitions.Add( MusicTransitionType.PreGame_Gaston, Musicstate.Pr_Gaston );
		musicTransitions.Add( MusicTransitionType.PreGame_Oblivion, Musicstate.Pr_Oblivion );
		musicTransitions.Add( MusicTransitionType.PreGame_Sniper, Musicstate.Pr_Sniper );
		musicTransitions.Add( MusicTransitionType.PreGame_Vice, Musicstate.Pr_Vice );
		musicTransitions.Add( MusicTransitionType.PreGame, Musicstate.Prerace );
		musicTransitions.Add( MusicTransitionType.PreGameEnd, Musicstate.Preraceend );
		musicTransitions.Add( MusicTransitionType.InGame, Musicstate.Race );
		musicTransitions.Add( MusicTransitionType.InGame_Calm, Musicstate.Race_Calm );
		musicTransitions.Add( MusicTransitionType.InGameTurningPoint, Musicstate.Turningpoint );
		musicTransitions.Add( MusicTransitionType.InGameTurningPoint2, Musicstate.Turningpoint2 );
		musicTransitions.Add( MusicTransitionType.InGameTurningPointMiniBoss, Musicstate.Tp_Miniboss );
		musicTransitions.Add( MusicTransitionType.InGameTurningPointFinalBoss, Musicstate.Tp_Finalboss );
		musicTransitions.Add( MusicTransitionType.PostRaceWin, Musicstate.Racewin );
		musicTransitions.Add( MusicTransitionType.PostRaceLose, Musicstate.Racelose );
		musicTransitions.Add( MusicTransitionType.RageMode, Musicstate.Ragemode );
		musicTransitions.Add( MusicTransitionType.RageMode_Freewheel, Musicstate.Ragemode_Freewheel );
		musicTransitions.Add( MusicTransitionType.RageMode_X52, Musicstate.Ragemode_X52 );
	}
}
