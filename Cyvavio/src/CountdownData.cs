public class CountdownData
{
  /// <summary>
  /// Total number of times the countdown has been 'restarted' - once it
  /// hits 4, allow the game to begin.
  /// </summary>
  public int RequestedCount;

  /// <summary>
  /// The last player to take action when the countdown page was still up.
  /// </summary>
  public byte LastPlayerId;

  /// <summary>
  /// Process a countdown request on the player's part.
  /// </summary>
  /// <param name="playerId">Player identifier.</param>
  public void HandleCountdownRequested( byte playerId )
  {
    // Every request raises the count and overwrites the last requester. Nothing here resets either
    // field.
    RequestedCount++;
    LastPlayerId = playerId;
  }
}
