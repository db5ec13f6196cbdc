using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary> A view that displays the player's current score and current rank.</summary>
public class RaceScoreButtonDisplay_Dev : ScoreButtonDisplay
{
  [SerializeField] private Text _RankValue;
  [SerializeField] private Text _RankOrdinal;

  public void UpdateRankDisplay(uint rank)
  {
    _RankValue.text = rank.ToString();
    // Same rank layout as the battle display: number and upper-cased ordinal in separate fields.
    _RankOrdinal.text = TextHelper.OrdinalString(rank).ToUpper();
  }
}
