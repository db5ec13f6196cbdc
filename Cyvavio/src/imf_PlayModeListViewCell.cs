/*
 * Fills one play-mode menu cell from its arguments and forwards button clicks to the OnSelected
 * action. Initialize can run repeatedly, because it clears the button's runtime listeners before
 * adding its own.
 */
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class imf_PlayModeListViewCell : View
{
  [SerializeField] private OverdriveText _Title;
  [SerializeField] private OverdriveImage _BackgroundImage;
  [SerializeField] private GameObject _LockObject;
  [SerializeField] private GameObject _BadgeObject;
  [SerializeField] private Material _DesaturatedMaterial;
  [SerializeField] private GameObject _ProgressBarObject;
  [SerializeField] private OverdriveImage _ProgressBarFill;
  [SerializeField] private OverdriveButton _Button;

  public Action OnSelected;

  public void Initialize(string backgroundKey, string titleKey, bool showBadge, bool locked, bool showFill, float fillAmount)
  {
    // BACKGROUND
    _BackgroundImage.SetSpriteFromKey(backgroundKey);

    // TEXT
    _Title.text = Localization.Get(titleKey);

    // BADGE
    _BadgeObject.SetActive(showBadge);

    // LOCKED STATE
    _LockObject.SetActive(locked);

    // FILL PROGRESS
    _ProgressBarObject.SetActive(showFill);
    // The fill amount is set even when showFill hides the bar. The locked flag only toggles
    // _LockObject and leaves the button clickable.
    _ProgressBarFill.fillAmount = fillAmount;

    // BUTTON EVENT
    _Button.onClick.RemoveAllListeners();
    _Button.onClick.AddListener(() => 
      {
        // OnSelected is read at click time, so handlers added after Initialize still run, and a
        // null action makes the click do nothing.
        if (OnSelected != null)
        {
          OnSelected();
        }
      });
  }
}
