/*
 * Sets up the game's shared state when its object wakes. It fills GameManager's fields with the
 * serialized navigation controller and new directors, runs GameManager.Initialize, and then picks
 * the first storyboard from the player's saved progress and a feature gate. It also logs a ui.exit
 * and a ui.enter event for each screen transition.
 */
using UnityEngine;

using Cyvavio.Core.UI.Navigation;
using Cyvavio.AudioMetaData.GameState;
using Cyvavio.DriveEngine;
using UnityEngine.UI;
using Cyvavio.Bridge;

public class GameManagerComponent : MonoBehaviour
{
	[SerializeField]
	NavigationController _NavigationController;

	void Awake()
	{
		// Until application services have loaded, this Awake assigns none of GameManager's fields
		// and initializes nothing.
		if( !Cyvavio.ApplicationServices.HasLoaded )
		{
			return;
		}

		GameManager.NavigationController = _NavigationController;

		GameManager.MusicDirector = new MusicDirector();
		GameManager.RequestDirector = new RequestDirector();
		GameManager.LobbyDirector = new LobbyDirector();
		GameManager.OverlayDirector = new OverlaySceneDirector();
		GameManager.ResourceDirector = new ResourceDirector();
		// DevDirector is created under the same check that GameManager.Initialize uses before
		// calling it.
		if( Cyvavio.DriveEngineContext.sInstance.AreDevFeaturesEnabled() )
		{
			GameManager.DevDirector = new DevDirector();
		}

		GameManager.Initialize();

		// A nonzero HasPassedFTUE pref loads the default storyboard. Otherwise the feature gate
		// chooses between the account flow and the ftue storyboard.
		bool isPlayerRegistered = CyvavioPrefs.GetInt( CyvavioPrefs.Prefs.HasPassedFTUE, 0 ) != 0;
		if  ( isPlayerRegistered )
		{
			GameManager.NavigationController.Initialize();
		}
		else if  ( Cyvavio.ApplicationServices.FeatureGate.IsFeatureEnabled( FeatureType.New_Account_Flow ) )
		{
			GameManager.NavigationController.Initialize( "account_flow_storyboard" );
		}
		else
		{
			GameManager.NavigationController.Initialize( "ftue" );
		}

		// The background subview is added after navigation starts and is marked persistent.
		GameManager.NavigationController.BackgroundView.AddSubview( "background", null ).IsPersistent = true;

		GameManager.NavigationController.OnTransitionStarted += HandleViewTransition;
	}

	void HandleViewTransition( ViewController src, ViewController dest, NavigationDirection dir )
	{
		if( src != null )
		{
			DAS.Event( "ui.exit", src.Identifier );
		}

		if( dest != null )
		{
			DAS.Event( "ui.enter", dest.Identifier );
		}
	}
}
