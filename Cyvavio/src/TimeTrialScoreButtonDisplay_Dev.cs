using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary> A view that displays the player's current score and current rank.</summary>
public class TimeTrialScoreButtonDisplay_Dev : ScoreButtonDisplay
{
  [SerializeField] private Text _TimeText;

  public void UpdateTimeDisplay(string time)
  {
    // The time string is shown as given; formatting is the caller's job.
    _TimeText.text = time;
  }
}
