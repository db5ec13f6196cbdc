/*
 * Score view that fills in the score value and type text and shows or hides the rank and score
 * containers.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// A view that displays the player's current score and current rank.
/// </summary>
public class ScoreButtonDisplay_Dev : View
{
  [SerializeField] private Text _ScoreFieldText;
  [SerializeField] private Text _ScoreTypeText;
  [SerializeField] private CanvasGroup _TopContainerCg;
  [SerializeField] private CanvasGroup _BottomContainerCg;

  public virtual void UpdateScoreDisplay(string scoreValue, string scoreType)
  {
    _ScoreFieldText.text = scoreValue;
    _ScoreTypeText.text = scoreType;
  }

  /// <summary>
  /// Only the group's alpha changes, to exactly 1 when visible or 0 when hidden; the container's
  /// objects are not deactivated.
  /// </summary>
  public void SetRankVisibility(bool visible)
  {
    if (visible)
    {
      _TopContainerCg.alpha = 1.0f;
    }
    else
    {
      _TopContainerCg.alpha = 0.0f;
    }
  }

  public void SetScoreVisibility(bool visible)
  {
    if (visible)
    {
      _BottomContainerCg.alpha = 1.0f;
    }
    else
    {
      _BottomContainerCg.alpha = 0.0f;
    }
  }
}
