using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

/// <summary>
/// Single-button screen with a welcome header and a message line.
/// </summary>
public class sb_AccountFlow_OneButton_View : View {

  /// <summary>
  /// Start button
  /// </summary>
  [SerializeField]
  private Button _StartButton;

  /// <summary>
  /// Gets the start button.
  /// </summary>
  public Button StartButton { get { return _StartButton; } }

  /// <summary>
  /// Start button text.
  /// </summary>
  [SerializeField]
  private Text _StartButtonText;

  /// <summary>
  /// Welcome text.
  /// </summary>
  [SerializeField]
  private Text _WelcomeText;

  /// <summary>
  /// Message text.
  /// </summary>
  [SerializeField]
  private Text _MessageText;

  /// <summary>
  /// Initializes texts for Buttons and Header.
  /// </summary>
  /// <param name="startButtonText">Start text.</param>
  /// <param name="welcomeText">Welcome text.</param>
  /// <param name="messageText">Message text.</param>
  public void Initialize(string startButtonText, string welcomeText, string messageText) {
    _StartButtonText.text = startButtonText;
    _WelcomeText.text = welcomeText;
    _MessageText.text = messageText;
  }

}
