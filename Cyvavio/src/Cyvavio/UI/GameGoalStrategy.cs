/*
 * Interface that formats a game type and a target value as goal text.
 */
using Cyvavio.DriveEngine.GameService;

namespace Cyvavio.UI 
{
	using UnityEngine;

	public interface GameGoalStrategy 
    {
		string GameGoalString(GameType gameType, uint valueToReach, bool includeGameTypeName = true);
	}
}
