using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

/// <summary>
/// Two-button prompt with an optional line of text above and below the buttons.
/// </summary>
public class sb_AccountFlow_HTwoButton_View : View {

  /// <summary>
  /// Left action button.
  /// </summary>
  [SerializeField]
  private Button _LeftButton;

  /// <summary>
  /// Gets the left action button.
  /// </summary>
  public Button LeftButton { get { return _LeftButton; } }

  /// <summary>
  /// Right action button
  /// </summary>
  [SerializeField]
  private Button _RightButton;

  /// <summary>
  /// Gets the right action button.
  /// </summary>
  public Button RightButton { get { return _RightButton; } }

  private const int LEFT_BUTTON_INDEX = 0;
  private const int RIGHT_BUTTON_INDEX = 1;

  /// <summary>
  /// Initializes text for buttons and for the top and bottom display texts.
  /// Both string arrays are required to be of length 2. Pass empty string for skipping.
  /// </summary>
  /// <param name="buttonText">Button text.</param>
  public void Initialize(string[] buttonText, string[] displayText) {
    // Both arrays are indexed without a length check, so an array shorter than 2 throws
    // IndexOutOfRangeException. Pass an empty string to leave a slot blank.
    _LeftButtonText.text = buttonText[LEFT_BUTTON_INDEX];
    _RightButtonText.text = buttonText[RIGHT_BUTTON_INDEX];
    _TopText.text = displayText[TOP_TEXT_INDEX];
    _BottomText.text = displayText[BOTTOM_TEXT_INDEX];
  }

  /// <summary>
  /// Left action button text.
  /// </summary>
  [SerializeField]
  private Text _LeftButtonText;

  /// <summary>
  /// Right action button text.
  /// </summary>
  [SerializeField]
  private Text _RightButtonText;
  private const int TOP_TEXT_INDEX = 0;
  private const int BOTTOM_TEXT_INDEX = 1;

  /// <summary>
  /// Top Text
  /// </summary>
  [SerializeField]
  private Text _TopText;

  /// <summary>
  /// Bottom Text
  /// </summary>
  [SerializeField]
  private Text _BottomText;
}
