using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

/// <summary>
/// Two buttons stacked vertically.
/// </summary>
public class sb_AccountFlow_VTwoButton_View : View {

  /// <summary>
  /// Top button
  /// </summary>
  [SerializeField]
  private Button _TopButton;

  /// <summary>
  /// Gets the top button.
  /// </summary>
  public Button TopButton { get { return _TopButton; } }

  /// <summary>
  /// Bottom button
  /// </summary>
  [SerializeField]
  private Button _BottomButton;

  /// <summary>
  /// Gets the bottom button.
  /// </summary>
  public Button BottomButton { get { return _BottomButton; } }

  /// <summary>
  /// Top button text.
  /// </summary>
  [SerializeField]
  private Text _TopButtonText;

  /// <summary>
  /// Bottom button text.
  /// </summary>
  [SerializeField]
  private Text _BottomButtonText;

  /// <summary>
  /// Initializes text for buttons.
  /// Required text array is of length 2 to initialize elements.
  /// </summary>
  /// <param name="buttonText">Button text.</param>
  public void Initialize(string[] buttonText) {
    // buttonText needs at least 2 entries.
    _TopButtonText.text = buttonText[0];
    _BottomButtonText.text = buttonText[1];
  }

}
