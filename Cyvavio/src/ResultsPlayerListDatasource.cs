using System.Collections.Generic;
using Cyvavio;
using Cyvavio.Core.UI;
using System.Linq;
using Cyvavio.DriveEngine;

public class ResultsPlayerListDatasource : DataSource
{
	private List<GamePlayerData> _Players = new List<GamePlayerData>();

	public override int GetNumberOfItems()
	{
		return _Players.Count;
	}

	public override object GetItemAtIndex(int index)
	{
		return _Players[index];
	}

	public void UpdateData()
	{
		//Get a list of players from lobbyData which aren't drones
		_Players = 
			ApplicationServices.GameService.CurrentLobbyData.GetRankedPlayerData().Where(data => !data.IsDrone()).ToList();

		DAS.Debug("ResultsPlayerListDatasource", "Start: " + _Players.Count + " players found");

		//If players exist, remove the first (winning) player
		if (_Players.Count > 0)
			_Players.RemoveAt(0);

		//If there are fewer than 3 players remaining, we add placeholder empty cards.
		for (int i = 3 - _Players.Count, id = 0; id < i; id++)
			_Players.Add(null);
	}
}
