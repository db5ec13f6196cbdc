using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary> A view that displays the player's current score and current rank.</summary>
public class KothScoreButtonDisplay_Dev : ScoreButtonDisplay
{
  [SerializeField] private OverdriveImage _CrownImage;

  public void UpdateIsKingDisplay(bool isKing)
  {
    if (isKing)
    {
      // Alpha is set on the canvas renderer, so the crown stays laid out and only its visibility
      // changes.
      _CrownImage.canvasRenderer.SetAlpha(1.0f);
    }
    else
    {
      _CrownImage.canvasRenderer.SetAlpha(0.0f);
    }
  }
}
