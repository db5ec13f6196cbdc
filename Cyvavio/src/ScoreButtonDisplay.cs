/*
 * Base display for mode score buttons. It writes the score value, an optional threshold and the
 * type texts, and it shows or hides the whole display, the top rank container and the bottom score
 * container by setting canvas-group alpha to 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreButtonDisplay : Cyvavio.Core.UI.Navigation.View{
  [SerializeField]
  protected Text _ScoreFieldText;

  [SerializeField]
  protected Text _ScoreThresholdText;

  [SerializeField]
  protected Text _ScoreTypeText;

  [SerializeField]
  private CanvasGroup _TopContainerCg;

  [SerializeField]
  private CanvasGroup _BottomContainerCg;

  private CanvasGroup _ScoreDisplayCg;

  protected override void OnLoad()
  {
    base.OnLoad();
    // Cached here, so SetScoreDisplayVisibility needs OnLoad to have run first.
    _ScoreDisplayCg = GetComponent<CanvasGroup>();
  }

  public virtual void UpdateScoreDisplay(string scoreValue, string scoreThreshold, string scoreType)
  {
    _ScoreFieldText.text = scoreValue;
    if(_ScoreThresholdText != null)
    {
      _ScoreThresholdText.text = scoreThreshold;
    }
    _ScoreTypeText.text = scoreType;
  }

  public void SetScoreDisplayVisibility(bool visible)
  {
    _ScoreDisplayCg.alpha = visible ? 1.0f : 0f;
  }

  public void SetRankVisibility(bool visible)
  {
    _TopContainerCg.alpha = visible ? 1.0f : 0f;
  }

  public void SetScoreVisibility(bool visible)
  {
    _BottomContainerCg.alpha = visible ? 1.0f : 0f;
  }
}
