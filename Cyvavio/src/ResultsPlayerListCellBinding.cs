/*
 * Hands each list cell its player, the current lobby data and the game type resolved from the
 * lobby's game definition id.
 */
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine;

public class ResultsPlayerListCellBinding : ListViewCellBinding
{
	protected override void OnBindCell(ListViewCell cell, int index, object dataForCell)
	{
		uint gameId = ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId;
		GameType type = GameType.GetGameType(gameId);

		// Placeholder entries cast to null and reach InitCell as null, which hides the row.
		GamePlayerData data = (GamePlayerData)_DataSource.GetItemAtIndex(index);
		GameLobbyData lobby = ApplicationServices.GameService.CurrentLobbyData;
		ResultsPlayerListCell resultCell = (ResultsPlayerListCell)cell;
		resultCell.InitCell(lobby, data, type);
	}
}
