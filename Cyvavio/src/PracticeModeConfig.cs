/*
 * Open-play configuration for practice mode, with its own game definition id and no winner
 * announcement.
 */
using UnityEngine;

public class PracticeModeConfig : OpenPlayConfig {

  protected override uint _GameDefinitionID { get { return GameType.GAME_DEFINITION_ID_PRACTICE_MODE; } }
  public override bool ShouldAnnounceWinner { get { return false; } }
}
