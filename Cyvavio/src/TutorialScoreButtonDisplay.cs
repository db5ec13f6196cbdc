/*
 * Shows a tutorial points string, unchanged, alongside the base score display.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScoreButtonDisplay : ScoreButtonDisplay
{
  [SerializeField]
  private Text _PointsText;

  public void UpdateTutorialDisplay(string points)
  {
    _PointsText.text = points;
  }
}
