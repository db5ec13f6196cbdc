/*
 * Popup explaining that a commander is locked in open play, filled in from a commander id passed
 * in its args. Initialize binds the OK button to Kill and parses the args for the id. It then
 * looks up the CommanderType and sets the title, message and image from it.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio;
using Cyvavio.Core.Utilities;

public class OpenPlayLockedCharacter_PopUp : PopUpComponent 
{
    public static readonly string _kCommanderIDArgsKey = "<commander-id>";

    [SerializeField]
    private UnityEngine.UI.Text _TitleLabel;
    [SerializeField]
    private UnityEngine.UI.Text _MessageLabel;
    [SerializeField]
    private OverdriveButton _OkButton;
    [SerializeField]
    private OverdriveImage _CommanderImage;

    private uint _CommanderID = 0;

    public override void Initialize()
    {
        // Listeners are cleared first, so repeated Initialize calls leave exactly one OK handler.
        _OkButton.onClick.RemoveAllListeners();
        _OkButton.onClick.AddListener(()=>{ Kill();});

        ParseArgs();
        
        CommanderType _CommanderType = CommanderType.GetCommanderType(_CommanderID);
        
        SetCommander(_CommanderType);
    }

    public void SetCommander(CommanderType commander)
    {
        _TitleLabel.text = string.Format(Localization.Get("playerSelect.alertTitle.commanderLocked"), commander.Name).ToUpper();
        // The message format receives the commander name as {0} and the open-play unlock rank as
        // {1}.
        _MessageLabel.text = string.Format(Localization.Get("playerSelect.alertMessage.commanderLocked"), commander.Name, commander.OpenPlayUnlockRank);
        _CommanderImage.SetSpriteFromKey(commander.TorsoLargeImageResourceKey, commander.TorsoLargePlaceholderResourceKey);
    }

    private void ParseArgs()
    {
        if (args != null)
        {
            for (int i = 0; i < args.Length; i++)
            {

                // The key is matched against a lowercased copy, while the original arg goes to
                // GetArgValue. Args that do not match are only logged, so with no match
                // _CommanderID stays 0. uint.Parse throws if the value is not an unsigned integer.
                string current = args[i].ToLower();
                if (current.StartsWith(_kCommanderIDArgsKey))
                {
                    _CommanderID = uint.Parse(GetArgValue(args[i], _kCommanderIDArgsKey));
                }
                else
                {
                    DAS.Warn(ToString() + ".ParseArgs", "failed to match the arg: " + current);
                }
            }
        }
    }
}
