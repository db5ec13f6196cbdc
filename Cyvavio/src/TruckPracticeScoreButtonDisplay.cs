/*
 * Shows a given mode title upper-cased, alongside the base score display fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class TruckPracticeScoreButtonDisplay : ScoreButtonDisplay {
  [SerializeField]
  private Text _ModeTitleText;

  public void UpdateModeTitle(string title)
  {
    _ModeTitleText.text = title.ToUpper();
  }
}
