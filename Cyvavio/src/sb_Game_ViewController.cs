/*
 * Lobby screen that lists discovered vehicles and match slots and starts the game. On entering, it
 * starts a polling coroutine, creates a lobby vehicle pool, adds the default commander and
 * subscribes to lobby and pool changes. Every change only sets a dirty flag, and the coroutine
 * rebuilds both lists at most every half second while the flag is set. Leaving stops the
 * coroutine, vehicle discovery and the lobby subscription.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using Cyvavio.Models;
using Cyvavio.Bridge;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.MatchService;
using UnityEngine.Events;
using Cyvavio.RequestService;

public class sb_Game_ViewController : ViewController
{
	const uint DefaultCommanderId = 14;

	Cyvavio.DriveEngine.LobbyVehiclePool lobbyPool;
	Coroutine _UICoroutine;
	/// <summary>
	/// Set by any change event and cleared at the end of UpdateUI, so several changes within half a
	/// second cause a single rebuild.
	/// </summary>
	bool _UIDirty;

	[SerializeField]
	RectTransform _VehiclesList;

	[SerializeField]
	GameObject _VehicleCellPrefab;

	[SerializeField]
	RectTransform _SlotList;

	[SerializeField]
	GameObject _SlotPrefab;

	[SerializeField]
	Button _PlayGame;

	protected override void WillTransitionIn()
	{
		_UICoroutine = StartCoroutine( UICoroutine() );
		_PlayGame.onClick.AddListener( () => { NavigationController.Segue( "gamepad" ); } );
		Cyvavio.ApplicationServices.GameService.SetHostState( Cyvavio.DriveEngine.GameService.HostPreGameLobbyState.LobbyReady );

		var debugPool = VehiclePool.CreateVehiclePool();
		lobbyPool = new Cyvavio.DriveEngine.LobbyVehiclePool( debugPool, SceneDirector.Instance.Context.Lobby );
		lobbyPool.StartDiscoveringVehicles();
		lobbyPool.ContentsChangedEvent += ( Cyvavio.UpdateType changeType, Cyvavio.Models.Vehicle vehicle ) => { UIDirty(); };
		lobbyPool.VehicleChangedEvent += ( Cyvavio.Models.Vehicle vehicle ) => { UIDirty(); };

		var request = new AddCommanderRequest( DefaultCommanderId, null );
		sb_LobbyStateMachine.Session.SendRequest( request );

		Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated += OnGameLobbyUpdated;
	}

	protected override void WillTransitionOut()
	{
		StopCoroutine( _UICoroutine );
		lobbyPool.StopDiscoveringVehicles();
		Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated -= OnGameLobbyUpdated;
	}

	void OnGameLobbyUpdated()
	{
		UIDirty();
	}

	IEnumerator UICoroutine()
	{
		while( true )
		{
			if( _UIDirty )
			{
				UpdateUI();
			}

			// Polls every 0.5 s until WillTransitionOut stops the coroutine.
			yield return new WaitForSeconds( 0.5f );
		}
	}

	void UIDirty()
	{
		_UIDirty = true;
	}

	void UpdateUI()
	{
		// Each rebuild reads slots from a new Match, and the selection callbacks below capture
		// this same object.
		var match = new Cyvavio.MatchService.Match();

		//	Remove old vehicles
		for( int i = _VehiclesList.childCount-1; i >= 0; i-- )
		{
			Destroy( _VehiclesList.GetChild(i).gameObject );
		}

		//	Populate vehicles
		for( int i = 0; i < lobbyPool.AvailableVehicles().Count; i++ )
		{
			var vehicleCell = Instantiate( _VehicleCellPrefab ).GetComponent<sb_VehicleCell>();
			vehicleCell.transform.SetParent( _VehiclesList, false );
			vehicleCell.Initialize( lobbyPool.AvailableVehicles()[i].UuId );
			vehicleCell.OnVehicleSelectedEvent += delegate ( ulong uuid )
			{
				// The slot id is the number of slots that already hold a vehicle, so with two
				// filled slots the request targets slot 2.
				byte slotId = 0;
				match.Slots.ForEach( (Cyvavio.MatchService.Slot s) => 
				{
					if( s.HasVehicle )
					{
						slotId++;
					}
				} );
				var request = new SelectVehicleRequest( slotId, uuid, null );
				sb_LobbyStateMachine.Session.SendRequest( request );
			};

			DAS.Warn( "sb_Vehicles", lobbyPool.AvailableVehicles()[i].ConnectionState.ToString() );
		}

		//	Remove old slots
		for( int i = _SlotList.childCount-1; i >= 0; i-- )
		{
			Destroy( _SlotList.GetChild(i).gameObject );
		}

		//	Populate slots
		var slots = match.Slots;
		for( int i = 0; i < slots.Count; i++ )
		{
			var slotCell = Instantiate( _SlotPrefab ).GetComponent<sb_GameSlotCell>();
			slotCell.transform.SetParent( _SlotList, false );
			slotCell.SetSlot( slots[i] );
		}

		// Cleared only after both lists are rebuilt.
		_UIDirty = false;
	}
}
