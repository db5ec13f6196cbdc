/*
 * Host screen where each of three buttons picks a game mode by id. The chosen mode's config
 * becomes the app's game config, is tied to the lobby request session and then configures the
 * lobby. The screen segues to game only when that succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

using Cyvavio.Core.UI.Navigation;

public class sb_Host_ViewController : ViewController
{
	const uint RaceGameModeId = 6;
	const uint BattleGameModeId = 1;
	const uint KothGameModeId = 43;

	[SerializeField]
	Button _RaceButton;

	[SerializeField]
	Button _BattleButton;

	[SerializeField]
	Button _KothButton;

	protected override void WillTransitionIn()
	{
		_RaceButton.onClick.AddListener( () => { ChooseGameMode( RaceGameModeId ); } );
		_BattleButton.onClick.AddListener( () => { ChooseGameMode( BattleGameModeId ); } );
		_KothButton.onClick.AddListener( () => { ChooseGameMode( KothGameModeId ); } );
	}

	void ChooseGameMode( uint gameModeID )
	{
		Cyvavio.ApplicationServices.GameConfig = GameConfig.GetGameConfigForGameMode( gameModeID );

		Cyvavio.ApplicationServices.GameConfig.Session = sb_LobbyStateMachine.Session;

		Cyvavio.ApplicationServices.GameConfig.ConfigureLobby( delegate ( System.Boolean success ) 
		{
			// On failure nothing happens and the screen stays as it is.
			if( success )
			{
				NavigationController.Segue( "game" );
			}
		} );
	}
}
