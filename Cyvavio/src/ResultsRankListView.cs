/*
 * Results panel holding the ranked player list and the winner's avatar; the list data is refreshed
 * on each transition in.
 */
using Cyvavio;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using Cyvavio.DriveEngine;
public class ResultsRankListView : View
{
    [SerializeField]
    private OverdriveImage _AvatarImage;
    [SerializeField]
    private AvatarPaperDollController _AvatarRig;
    [SerializeField]
    private ResultsPlayerListDatasource _PlayerListDataSource;
    [SerializeField]
    private ListView _PlayerListView;
    public Cyvavio.Core.UI.ListView PlayerListView { get { return _PlayerListView; } }

    protected override void WillTransitionIn()
    {
        // The data is updated before ForceInitialize so the list is built from the new players.
        _PlayerListDataSource.UpdateData();
        _PlayerListView.ForceInitialize();
    }

    /// <summary>
    /// Shows exactly one of the two avatar displays: a static torso image for commanders, or a
    /// flipped paper-doll torso for other players.
    /// </summary>
    public void ConfigureAvatar(GamePlayerData winner)
    {
        PlayerData playerData = ApplicationServices.PlayerService.GetPlayer(winner.GamePlayerId);

        if (winner.IsCommander())
        {
            CommanderType type = CommanderType.GetCommanderType(playerData.CommanderId);
            _AvatarImage.SetSpriteFromKey(type.TorsoLargeImageResourceKey, type.TorsoLargePlaceholderResourceKey);
            _AvatarImage.gameObject.SetActive(true);
            _AvatarRig.gameObject.SetActive(false);
        }
        else
        {
            _AvatarRig.ConfigureAvatar(playerData.avatarPaperDoll, AvatarPaperDollController.AvatarRigType.Torso);
            _AvatarRig.Flip();
            _AvatarRig.gameObject.SetActive(true);
            _AvatarImage.gameObject.SetActive(false);
		}
    }
}
