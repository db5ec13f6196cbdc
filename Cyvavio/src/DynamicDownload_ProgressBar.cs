/*
 * Wraps a progress bar's label and fill image and its show or hide state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicDownload_ProgressBar : MonoBehaviour
{
  [SerializeField] Cyvavio.UI.OverdriveText _InfoText;
  [SerializeField] OverdriveImage _FillImage;

  /// <summary>
  /// Uses activeInHierarchy, so the bar reports as hidden whenever a parent is inactive, even if
  /// Show(true) was called.
  /// </summary>
  public bool IsVisible
  {
    get
    {
      return gameObject.activeInHierarchy;
    }
  }

  public void Show(bool show)
  {
    gameObject.SetActive(show);
  }

  public void UpdateValue(string text, float value)
  {
    _InfoText.text = text;
    _FillImage.fillAmount = value;
  }
}
