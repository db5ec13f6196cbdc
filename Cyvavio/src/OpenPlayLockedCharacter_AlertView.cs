/*
 * Fills a locked-commander alert from a commander id: Initialize looks up the commander type, and
 * SetCommander sets the uppercased title, a message with the name and open-play unlock rank, and
 * the large torso image.
 */
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using Cyvavio.Core.Utilities;

/// <summary>
/// Alert shown when a chosen commander is still locked in open play.
/// </summary>
public class OpenPlayLockedCharacter_AlertView : AlertView {
    /// <summary>
    /// Set in SetCommander from the commander's large torso image key and its placeholder key.
    /// </summary>
    [SerializeField]
    private OverdriveImage _CommanderImage;

    public void Initialize(uint commanderId) {
        CommanderType commander = CommanderType.GetCommanderType(commanderId);
        SetCommander(commander);
    }
       
    /// <summary>
    /// The message format gets the name as its first argument and the unlock rank as its second.
    /// </summary>
    private void SetCommander(CommanderType commander) {
        // Title
        Title = string.Format(Localization.Get("playerSelect.alertTitle.commanderLocked"), commander.Name).ToUpper();

        // Message
        Message = string.Format(Localization.Get("playerSelect.alertMessage.commanderLocked"), commander.Name, commander.OpenPlayUnlockRank);

        // Image
        _CommanderImage.SetSpriteFromKey(commander.TorsoLargeImageResourceKey, commander.TorsoLargePlaceholderResourceKey);
    }
}
