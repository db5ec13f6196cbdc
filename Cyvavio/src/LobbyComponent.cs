/*
 * Marks a view with the lobby action to take on entering or leaving it in either direction.
 */
using UnityEngine;

public class LobbyComponent : MonoBehaviour
{
	public LobbyAction ForwardEnter;
	public LobbyAction ForwardLeave;
	public LobbyAction BackwardEnter;
	public LobbyAction BackwardLeave;

	public enum LobbyAction
	{
		None,
		CreateLobby,
		CreateTournamentLobby,
		CreateClientLobby,
		Rematch,
		DestroyLobby,
		Ignore
	}
}
