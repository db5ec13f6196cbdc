using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary> A view that displays the player's current score and current rank.</summary>
public class BattleScoreButtonDisplay_Dev : ScoreButtonDisplay
{
  [SerializeField] private Text _RankValue;
  [SerializeField] private Text _RankOrdinal;

  public void UpdateRankDisplay(uint rank)
  {
    _RankValue.text = rank.ToString();
    // The ordinal suffix from TextHelper is upper-cased to match the title style; rank is
    // unsigned, so negative ranks cannot occur.
    _RankOrdinal.text = TextHelper.OrdinalString(rank).ToUpper();
  }
}
