/*
 * Holds the navigation controller, the directors and the current garage vehicle as static fields
 * that any code can reach. Initialize must run after the fields are assigned. It initializes each
 * director, and initializes the dev director only when dev features are enabled.
 */
using Cyvavio.AudioMetaData.GameState;
using Cyvavio.Audio;
using Cyvavio.Core.UI.Navigation;
using static Cyvavio.RequestService.Request;
using Cyvavio.Bridge;

public static class GameManager
{
	public static NavigationController NavigationController;

	public static MusicDirector MusicDirector;
	public static RequestDirector RequestDirector;
	public static LobbyDirector LobbyDirector;
	public static OverlaySceneDirector OverlayDirector;
	public static DevDirector DevDirector;
	public static ResourceDirector ResourceDirector;

	public static Cyvavio.Models.Vehicle CurrentGarageVehicle;

	public static void Initialize()
	{
		MusicDirector.Initialize();
		RequestDirector.Initialize();
		LobbyDirector.Initialize();
		OverlayDirector.Initialize();
		ResourceDirector.Initialize();

		if( Cyvavio.DriveEngineContext.sInstance.AreDevFeaturesEnabled() )
		{
			DevDirector.Initialize();
		}
	}

	public static RequestSession RequestSession { get { return RequestDirector.Session; } }
}
