/*
 * Sets up a developer overlay whose four buttons close it, end the game normally, force a win, or
 * raise the autoplay event. Every button dismisses the overlay after its action. The win button
 * sets the console variable before making the same end request that the normal end button makes.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// View controller for the InGame_DevView prefab
/// </summary>
public class InGame_DevViewController_Prototype_Dev : ViewController {
  
  public delegate void AutoplayAction();
  /// <summary>
  /// Raised directly from the autoplay button's click handler, just before the overlay dismisses
  /// itself.
  /// </summary>
  public event AutoplayAction OnAutoplayButtonPressed;
  
  [SerializeField] private Button CloseButton;
  [SerializeField] private Button NormalGameEndButton;
  [SerializeField] private Button WinGameButton;
  [SerializeField] private Button AutoplayButton;

  protected override void OnLoad()
  {
    base.OnLoad();

    CloseButton.onClick.AddListener(() => { DismissViewController(); });
    NormalGameEndButton.onClick.AddListener(() => {
      Cyvavio.ApplicationServices.GameService.RequestNormalGameEnd();
      DismissViewController();
    });
    WinGameButton.onClick.AddListener(() => {
      // The cheat variable is set before the end request, so it is already in place when that
      // request is made.
      ConsoleVarMenu.SetVarWithString("CheatWinGameNow", "true");
      Cyvavio.ApplicationServices.GameService.RequestNormalGameEnd();
      DismissViewController();
    });

    AutoplayButton.onClick.AddListener(() => {
      OnAutoplayButtonPressed();
      DismissViewController();
    });
  }
}
