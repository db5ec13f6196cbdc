using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary> A view that displays the player's current score and current rank.</summary>
public class TutorialScoreButtonDisplay_Dev : ScoreButtonDisplay
{
  [SerializeField] private Text _PointsText;

  public void UpdateTutorialDisplay(string points)
  {
    // Points arrive preformatted as a string.
    _PointsText.text = points;
  }
}
