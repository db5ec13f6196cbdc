/*
 * Shows a time-trial time, written as given into its time text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeTrialScoreButtonDisplay : ScoreButtonDisplay {
  [SerializeField]
  private Text _TimeText;

  public void UpdateTimeDisplay(string time)
  {
    _TimeText.text = time;
  }
}
