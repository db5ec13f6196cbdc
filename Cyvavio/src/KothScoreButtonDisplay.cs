/*
 * Shows a king-of-the-hill score as value over threshold, the player's rank with its ordinal text,
 * and a crown tinted by whether the player is king.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class KothScoreButtonDisplay : ScoreButtonDisplay {
  [SerializeField]
  private OverdriveImage _CrownImage;

  [SerializeField]
  private Text _RankValue;

  [SerializeField]
  private Text _RankOrdinal;

  public override void UpdateScoreDisplay(string scoreValue, string scoreThreshold, string scoreType)
  {
    // The threshold goes into the same text, e.g. "3/10", so _ScoreThresholdText is not used here.
    _ScoreFieldText.text = string.Format("{0}/{1}", scoreValue, scoreThreshold);
    _ScoreTypeText.text = scoreType;
  }

  public void UpdateIsKingDisplay(bool isKing)
  {
    // A king hides the rank row and gets an opaque yellow crown; others see their rank and a
    // translucent gray crown.
    if(isKing)
    {
      SetRankVisibility(false);
      _CrownImage.color = new Color32(255,255,0,255);
    }
    else
    {
      SetRankVisibility(true);
      _CrownImage.color = new Color32(160,160,160,160);
    }
  }

  public void UpdateRankDisplay (uint rank) {
    _RankValue.text = rank.ToString();
    _RankOrdinal.text = Cyvavio.UI.TextHelper.OrdinalString(rank, false).ToUpper();
  }
}
