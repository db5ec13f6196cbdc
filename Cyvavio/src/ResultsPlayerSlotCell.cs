/*
 * Fills one results-list row for a player: avatar data, the player color on the background and
 * avatar frame, the result text, and a localized ordinal place. The place comes from ScoreHelper
 * when lobby data is passed, and from the player's stored result rank otherwise.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class ResultsPlayerSlotCell : ListViewCell, IPlayerListViewCell {

  // ***********************
  // Serialzied Fields
  // ***********************

  [SerializeField]
  private GameObject _BackgroundPanel;

  [SerializeField]
  private OverdriveImage _AvatarFrameImage;

  [SerializeField]
  private OverdriveImage _AvatarImage;

  [SerializeField]
  private AvatarController _PlayerAvatar;

  [SerializeField]
  private Text _PlayerNameText;

  [SerializeField]
  private Text _PlayerGameDetailText;

  [SerializeField]
  private Text _PlayerRankText;

  [SerializeField]
  private Text _PlayerDetailText;

  public Cyvavio.UI.GamePlayerAvatarCell Avatar { 
    get; 
    set; 
  }

  public void SetGamePlayerData(GameLobbyData lobby, GamePlayerData data, GameType gameType) {
    // Avatar is used first, so it has to be assigned before this method is bound.
    Avatar.GamePlayerData = data;
    var backgroundColor = ColorHelper.PlayerColor(data);
    _BackgroundPanel.GetComponent<OverdriveImage>().color = backgroundColor;
    _AvatarFrameImage.color = backgroundColor;
    _PlayerDetailText.text = Cyvavio.UI.TextHelper.GameResultString(gameType, data);

    uint rank;
    // With no lobby the stored zero-based Result.Rank is used; rank 0 shows the ordinal for 1.
    if (lobby == null) {
      rank = data.Result.Rank;
    } else {
      rank = Cyvavio.UI.ScoreHelper.GetResultRank(lobby, data);
    }
    _PlayerRankText.text = string.Format("{0} {1}", Cyvavio.UI.TextHelper.OrdinalString(rank + 1), 
      Localization.Get("gamepad.scoreCircle.place"));
    // The game detail line is always hidden, and the result detail line shows only when its text
    // is not empty.
    _PlayerGameDetailText.gameObject.SetActive(false);
    _PlayerDetailText.gameObject.SetActive(_PlayerDetailText.text != string.Empty);
  }
}
