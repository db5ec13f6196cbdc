/*
 * A pause overlay that shows its title upper-cased and its description unchanged; its resume and
 * quit buttons are public so other code can attach handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseView_PrototypeCampaign : Cyvavio.Core.UI.Navigation.View
{
  [SerializeField]
  private Text _TitleText;

  [SerializeField]
  private Text _DescriptionText;

  public Button ResumeButton;
  public Button QuitButton;

  public PauseView_PrototypeCampaign()
  {

  }

  public void SetText(string titleText, string descriptionText)
  {
    _TitleText.text = titleText.ToUpper();
    _DescriptionText.text = descriptionText;
  }
}
