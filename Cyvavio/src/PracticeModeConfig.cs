using UnityEngine;

/// <summary>
/// Practice play never announces a winner. The ID selects its game definition.
/// </summary>
public class PracticeModeConfig : OpenPlayConfig {

  protected override uint _GameDefinitionID { get { return 17; } }
  public override bool ShouldAnnounceWinner { get { return false; } }
}
