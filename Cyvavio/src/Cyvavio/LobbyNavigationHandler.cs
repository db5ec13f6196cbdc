/*
 * Decides which screen changes need game-session work and carries out that work on one shared
 * lobby. A caller first checks a segue with IsGameTransition. For a matching destination,
 * PerformGameTransition logs the move, then switches on the destination screen name. Each branch
 * may destroy, create, rematch or keep the lobby held in _Lobby, and may start or stop the host's
 * scan for guests. The rematch flag is read once, before any lobby call in the switch runs.
 */
using System.Collections.Generic;

using Cyvavio.DriveEngine.GameService;
using Cyvavio.UI;

namespace Cyvavio
{
    public sealed class LobbyNavigationHandler
    {
        /// <summary>
        /// The one lobby that every transition acts on; it is set only by the constructor and never
        /// replaced afterwards.
        /// </summary>
        private Lobby _Lobby;

        public LobbyNavigationHandler(Lobby lobby)
        {
            _Lobby = lobby;
        }

        /// <summary>
        /// Destination names that count as game transitions. The play-mode entry with the "#"
        /// suffix is a different string from plain PlayMode, so both forms must be listed here and
        /// matched in the switch below.
        /// </summary>
        private static List<string> TransitionGameViews = new List<string>()
        {
            EVCName.Home_VC_OD,
            EVCName.OpenPlayGuestHostSelect_VC_OD,
            EVCName.PlayMode_VC_OD,
            EVCName.PlayMode_VC_OD + "#" + NavigationRuleManager.CommandLineOverrides.PlayModeNoTraining,
            EVCName.PlayerSelect_VC_OD,
            EVCName.VehicleSelect_VC_OD,
            EVCName.MissionSelect_VC_OD,
            EVCName.ChapterSelect_VC_OD,
            EVCName.ChapterMissionSelect_VC_OD,
            EVCName.PlacePlusPush_VC_OD,
            EVCName.ClientWait_VC_OD,
            EVCName.MatchSetup,
            EVCName.GameMode_VC_OD,
        };

        /// <summary>
        /// Matches by exact destination name through List.Contains, which is a linear,
        /// case-sensitive comparison; the source screen and the segue direction play no part in the
        /// answer.
        /// </summary>
        public bool IsGameTransition(NavigationSegue segue)
        {
            var destvc = segue.DestinationViewController;
            var destinationName = destvc.Name();
            return TransitionGameViews.Contains(destinationName);
        }

        public void PerformGameTransition(NavigationSegue segue)
        {
            var fromVC = segue.SourceViewController;
            var toVC = segue.DestinationViewController;
            var game = _Lobby;
            var fromVCName = fromVC.Name();
            var toVCName = toVC.Name();
            // The log line is written for every call, including destinations that have no case in
            // the switch below.
            DAS.Info("LobbyNavigationHandler.PerformGameTransition", string.Format("{0} -> {1}", fromVCName, toVCName));

            // Captured once up front, so every rematch check in the switch sees the same value.
            var isOpenPlayRematch = (_Lobby.StartOptions == Lobby.LobbyStartOptions.Rematch);
            switch (toVCName)
            {
                case EVCName.Home_VC_OD:
                case EVCName.PlayMode_VC_OD:
                case EVCName.PlayMode_VC_OD + "#" + NavigationRuleManager.CommandLineOverrides.PlayModeNoTraining:
                    // Going back to these screens always tears the game down. Going forward keeps
                    // an existing lobby unless it has reached Done, ReadyForDone or Failed.
                    if (segue.Direction == NavigationSegueDirection.Reverse)
                    {
                        game.DestroyGame();
                    }
                    if (game.DoesLobbyExist)
                    {
                        if (game.State == GameLobbyState.Done || game.State == GameLobbyState.ReadyForDone || game.State == GameLobbyState.Failed)
                        {
                            //made it here because user was thrown back to main menu after playing and pressed the setup button
                            game.DestroyGame();
                        }
                        else
                        {
                            DAS.Debug("SceneDirector", "OpenPlayGuestHostSelect_VC_OD: Use Existing Lobby");
                        }
                    }

                    // Leaving for these screens stops a host's guest scan; a non-host sends
                    // nothing.
                    if (ApplicationServices.PlayerService.isLocalPlayerHost())
                    {
                        ApplicationServices.PlayerService.SendStopScaningForGuests();
                    }
                    break;
                case EVCName.GameMode_VC_OD:
                    // Entering game mode keeps a host lobby as it is. Any other mode, including
                    // None or Client, is replaced by a fresh host game with the prototype vehicle
                    // lineup enabled.
                    if (game.Mode != Lobby.LobbyMode.Host)
                    {
                        DAS.Debug("SceneDirector", "GameModeSelect_VC_OD create host game");
                        game.DestroyGame();
                        game.CreateHostGame();
                        game.SetPrototypeVehicleLineupEnabled(true);
                    }
                    break;
                case EVCName.MatchSetup:
                    // A rematch takes priority here. Without one, a new host game is made only
                    // when no mode is set, so an existing host or client lobby is left alone.
                    if (isOpenPlayRematch)
                    {
                        DAS.Debug("SceneDirector", "MatchSetup OpenPlay REMATCH (Continue)");
                        game.Rematch();
                    }
                    else if (game.Mode == Lobby.LobbyMode.None)
                    {
                        DAS.Debug("SceneDirector", "MatchSetup create host game");
                        game.DestroyGame();
                        game.CreateHostGame();
                        game.SetPrototypeVehicleLineupEnabled(true);
                    }
                    break;
                case EVCName.PlayerSelect_VC_OD:
                    // The rematch and the host check are independent: even after a rematch, a
                    // lobby whose mode is not Host is destroyed and rebuilt as a host game.
                    if (isOpenPlayRematch)
                    {
                        DAS.Debug("SceneDirector", "PlayerSelect_VC_OD OpenPlay REMATCH (Continue)");
                        game.Rematch();
                    }
                    if (game.Mode != Lobby.LobbyMode.Host)
                    {
                        DAS.Debug("SceneDirector", "PlayerSelect_VC_OD create host game");
                        game.DestroyGame();
                        game.CreateHostGame();
                        game.SetPrototypeVehicleLineupEnabled(true);
                    }
                    // These two checks use different sources. Scanning starts when the player
                    // service reports the local player as host, while InLobby is set when the
                    // lobby mode is Host.
                    if (ApplicationServices.PlayerService.isLocalPlayerHost()) {
                        ApplicationServices.PlayerService.SendStartScaningForGuests();
                    }
                    if (game.Mode == Lobby.LobbyMode.Host)
                    {
                        ApplicationServices.GameService.SetHostState(HostPreGameLobbyState.InLobby);
                    }
                    break;
                case EVCName.VehicleSelect_VC_OD:
                    if (isOpenPlayRematch)
                    {
                        DAS.Debug("SceneDirector", "VehicleSelect_VC_OD REMATCH");
                        game.Rematch();
                    }
                    break;
                case EVCName.MissionSelect_VC_OD:
                case EVCName.ChapterSelect_VC_OD:
                case EVCName.ChapterMissionSelect_VC_OD:
                    // Mission and chapter screens build a tournament game rather than a plain host
                    // game when the mode is not Host. On a rematch, existing AI players are
                    // removed first.
                    if (isOpenPlayRematch)
                    {
                        DAS.Debug("SceneDirector", "MissionSelect_VC_OD Tournament REMATCH (Continue)");
                        game.Rematch();

                        game.RemoveAllAI(); // make sure old AI is not in the new game- AI will auto repopulate into the game when the time comes.
                    }
                    if (game.DoesLobbyExist)
                    {
                        // A finished, ready-for-done or failed lobby is destroyed here before the
                        // mode check runs.
                        if (game.State == GameLobbyState.Done || game.State == GameLobbyState.ReadyForDone || game.State == GameLobbyState.Failed)
                        {
                            //made it here because user was thrown back to main menu after playing
                            game.DestroyGame();
                        }
                        else
                        {
                            DAS.Debug("SceneDirector", "MissionSelect_VC_OD: Use Existing Lobby");
                        }
                    }
                    if (game.Mode != Lobby.LobbyMode.Host)
                    {
                        DAS.Debug("SceneDirector", "MissionSelect_VC_OD create host game");
                        game.DestroyGame();
                        game.CreateTournamentGame();
                        game.SetPrototypeVehicleLineupEnabled(true);
                    }
                    break;
                case EVCName.ClientWait_VC_OD:
                    {
                        DAS.Debug("SceneDirector", "ClientWait_VC_OD");
                        if (isOpenPlayRematch)
                        {
                            DAS.Debug("SceneDirector", "ClientWait_VC_OD Client REMATCH");
                            game.Rematch();
                        }
                        // Backing out to the client wait screen from vehicle select or match setup
                        // sends a disconnect request for the local player's id, then destroys the
                        // game. Both steps are skipped when there is no lobby or no local player.
                        if (segue.Direction == NavigationSegueDirection.Reverse)
                        {
                            if (EVCName.VehicleSelect_VC_OD == fromVCName || EVCName.MatchSetup == fromVCName) {
                                if (game.DoesLobbyExist && game.LocalPlayer != null)
                                {
                                    var playerId = game.LocalPlayer.GamePlayerId;
                                    ApplicationServices.PlayerService.SendRequestDisconnect(playerId);
                                    game.DestroyGame();
                                }
                            }
                        }
                        // Unlike the earlier branches, this state check does not first test
                        // DoesLobbyExist.
                        if (game.State == GameLobbyState.Done || game.State == GameLobbyState.ReadyForDone || game.State == GameLobbyState.Failed)
                        {
                            game.DestroyGame();
                        }
                        // Any lobby not in Client mode is destroyed, and no game is created in
                        // this branch.
                        if (game.Mode != Lobby.LobbyMode.Client)
                        {
                            DAS.Debug("SceneDirector", "ClientWait_VC_OD create client game");
                            game.DestroyGame();
                        }
                    }
                    break;
                // Placement and track-scan screens only stop a host's guest scan. Listed names
                // without a case, such as the guest/host select screen, get only the log line
                // above.
                case EVCName.PlacePlusPush_VC_OD:
                case EVCName.TrackScan_VC_OD:
                    if (ApplicationServices.PlayerService.isLocalPlayerHost()) {
                        ApplicationServices.PlayerService.SendStopScaningForGuests();
                    }
                    break;
            }
        }
    }
}
