/*
 * Shows a locked-content message with two buttons. The action button forwards to OnButtonClicked,
 * and the dismiss button fades this view out of the current foreground view.
 */
using System;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using Cyvavio.Core.Utilities;

public class ContentLockedView : View 
{
  [SerializeField]
  private OverdriveText _Text;
  [SerializeField]
  private OverdriveButton _Button;
  [SerializeField]
  private OverdriveButton _DismissButton;
  [SerializeField]
  private OverdriveText _ButtonText;
  public Action OnButtonClicked;
  public void SetButtonLocalizedText(string localizationKey)
  {
    _ButtonText.text = Localization.Get(localizationKey);
  }
  public void Initialize(string message)
  {
    _Text.text = message;
    // OnButtonClicked is read at click time, so it may be assigned after Initialize; a null value
    // makes the click do nothing.
    _Button.onClick.AddListener(() => {
      if (OnButtonClicked != null)
      {
        OnButtonClicked();
      }
    });
    _DismissButton.onClick.AddListener(() => 
    {
      // Removes the view from whichever view is in the foreground when the button is tapped.
      NavigationController.ForegroundView.RemoveSubview(this, Cyvavio.Core.UI.Navigation.Animation.FadeOut);
    });
  }
}
