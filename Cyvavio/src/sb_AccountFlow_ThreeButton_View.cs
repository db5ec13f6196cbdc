using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

/// <summary>
/// Prompt with left, right and bottom buttons.
/// </summary>
public class sb_AccountFlow_ThreeButton_View : View {

  #region Properties

  /// <summary>
  /// Left button.
  /// </summary>
  [SerializeField]
  private Button _LeftButton;

  /// <summary>
  /// Gets the left button.
  /// </summary>
  public Button LeftButton { get { return _LeftButton; } }

  /// <summary>
  /// Right button.
  /// </summary>
  [SerializeField]
  private Button _RightButton;

  /// <summary>
  /// Gets the right button.
  /// </summary>
  public Button RightButton { get { return _RightButton; } }

  /// <summary>
  /// Bottom button.
  /// </summary>
  [SerializeField]
  private Button _BottomButton;

  /// <summary>
  /// Gets the bottom button.
  /// </summary>
  public Button BottomButton { get { return _BottomButton; } }
  #endregion Properties

  private const int LEFT_BUTTON_INDEX = 0;
  private const int RIGHT_BUTTON_INDEX = 1;
  private const int BOTTOM_BUTTON_INDEX = 2;

  private const int LEFT_TEXT_INDEX = 0;
  private const int RIGHT_TEXT_INDEX = 1;
  private const int BOTTOM_TEXT_INDEX = 2;

  /// <summary>
  /// Initializes text for buttons.
  /// Required string array is of length 3 to initalize elements. Pass empty string for skipping.
  /// </summary>
  /// <param name="buttonText">Button text.</param>
  public void Initialize(string[] buttonText) {
    // buttonText needs at least 3 entries, or an IndexOutOfRangeException is thrown.
    _LeftButtonText.text = buttonText[LEFT_BUTTON_INDEX];
    _RightButtonText.text = buttonText[RIGHT_BUTTON_INDEX];
    _BottomButtonText.text = buttonText[BOTTOM_BUTTON_INDEX];
  }

  /// <summary>
  /// Left button text.
  /// </summary>
  [SerializeField]
  private Text _LeftButtonText;

  /// <summary>
  /// Right button text.
  /// </summary>
  [SerializeField]
  private Text _RightButtonText;

  /// <summary>
  /// Bottom button text.
  /// </summary>
  [SerializeField]
  private Text _BottomButtonText;
}
