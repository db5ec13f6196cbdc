/*
 * Wires four debug buttons once the view loads. One closes the view, one requests a normal game
 * end, and one sets the CheatWinGameNow console variable before requesting the end. The last
 * raises the autoplay event, and every button then dismisses the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using static Cyvavio.ApplicationServices;

/// <summary>
/// The in-game developer view for prototype campaign.
/// </summary>
public class InGame_DevViewController_Prototype : ViewController
{
  [SerializeField]
  private Button CloseButton;

  [SerializeField]
  private Button NormalGameEndButton;

  [SerializeField]
  private Button WinGameButton;

  [SerializeField]
  private Button AutoplayButton;

  public delegate void AutoplayAction();
  public event AutoplayAction OnAutoplayButtonPressed;

  protected override void OnLoad()
  {
    base.OnLoad();
    CloseButton.onClick.AddListener(() =>
      {
        DismissViewController();
      });
    NormalGameEndButton.onClick.AddListener(() =>
      {
        GameService.RequestNormalGameEnd();
        DismissViewController();
      });
    WinGameButton.onClick.AddListener(() =>
      {
        // The cheat variable is set before the end request is made.
        ConsoleVarMenu.SetVarWithString("CheatWinGameNow", "true");
        GameService.RequestNormalGameEnd();
        DismissViewController();
      });
    AutoplayButton.onClick.AddListener(() =>
      {
        // The event is invoked directly, so a handler must be subscribed before this button is
        // pressed.
        OnAutoplayButtonPressed();
        DismissViewController();
      });
  }
}
