/*
 * Pause overlay with title and description text and public resume and quit buttons for a
 * controller to wire. SetText uppercases only the title.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// Pause view displays over top of the game
/// </summary>
public class PauseView_PrototypeCampaign_Dev : View
{
  [SerializeField] private Text _TitleText;
  [SerializeField] private Text _DescriptionText;

  public Button ResumeButton;
  public Button QuitButton;

  public void SetText(string titleText, string descriptionText)
  {
    _TitleText.text = titleText.ToUpper();
    _DescriptionText.text = descriptionText;
  }
}
