/*
 * Shows a battle-mode rank as a number plus the upper-cased text of TextHelper.OrdinalString for
 * that rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleScoreButtonDisplay : ScoreButtonDisplay {
  [SerializeField]
  private Text _RankValue;

  [SerializeField]
  private Text _RankOrdinal;

  public void UpdateRankDisplay (uint rank) {
    _RankValue.text = rank.ToString();
    _RankOrdinal.text = Cyvavio.UI.TextHelper.OrdinalString(rank, false).ToUpper();
  }
}
