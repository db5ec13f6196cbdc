using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

/// <summary>
/// Input prompt with one left field that is always shown, plus either a right field or a
/// month/day/year group, a message line or button, and an action button.
/// </summary>
public class sb_AccountFlow_Input_View : View {

  /// <summary>
  /// Interface for exposing input field id / kweyboard state events
  /// </summary>
  /// <param name="index"></param>
  /// <param name="lastKeyboardState"></param>
  public delegate void InputFieldEventHandler(int index, OverdriveInputField.KeyboardStateObj lastKeyboardState);
  /// <summary>
  /// Subscribers receive the index constant of the field and its last keyboard state.
  /// </summary>
  public event InputFieldEventHandler OnInputFieldSelect;
  public event InputFieldEventHandler OnInputFieldDeselect;

  public enum MessageTypes {
    Button, Text
  }

  public enum InputFieldTypes {
    Left, LeftAndRight, LeftAndDOB
  }

  /// <summary>
  /// Parameters for use with a custom keyboard input field object.
  /// </summary>
  /// <see cref="https://docs.unity3d.com/ScriptReference/UI.InputField.html"/>
  public class CustomInputKeyboardObj {
    public CustomInputKeyboardObj(InputField.ContentType contentType = InputField.ContentType.Alphanumeric, InputField.InputType inputType = InputField.InputType.Standard, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.ASCIICapable, InputField.LineType lineType = InputField.LineType.SingleLine, InputField.CharacterValidation characterValidation = InputField.CharacterValidation.None) {
      ContentType = contentType;
      InputType = inputType;
      KeyboardType = keyboardType;
      LineType = lineType;
      CharacterValidation = characterValidation;
    }

    public InputField.ContentType ContentType = InputField.ContentType.Alphanumeric;
    public InputField.InputType InputType;
    public TouchScreenKeyboardType KeyboardType = TouchScreenKeyboardType.ASCIICapable;
    public InputField.LineType LineType;
    public InputField.CharacterValidation CharacterValidation;
  }

  /// <summary>
  /// Action button.
  /// </summary>
  [SerializeField]
  private Button _ActionButton;

  /// <summary>
  /// Gets the action button.
  /// </summary>
  public Button ActionButton { get { return _ActionButton; } }

  /// <summary>
  /// Action text.
  /// </summary>
  [SerializeField]
  private Text _ActionButtonText;

  /// <summary>
  /// Message button.
  /// </summary>
  [SerializeField]
  private Button _MessageButton;

  /// <summary>
  /// Gets the message button.
  /// </summary>
  public Button MessageButton { get { return _MessageButton; } }

  [SerializeField]
  private Text _MessageButtonText;

  /// <summary>
  /// Message text.
  /// </summary>
  [SerializeField]
  private Text _MessageText;

  /// <summary>
  /// Gets the message text.
  /// </summary>
  public Text MessageText { get { return _MessageText; } }

  /// <summary>
  /// Input field. Stores the responses from this text box for the user.
  /// </summary>
  [SerializeField]
  private OverdriveInputField _LeftInputField;

  /// <summary>
  /// Gets the left input field.
  /// </summary>
  public OverdriveInputField LeftInputField { get { return _LeftInputField; } }
  private const int LEFT_INPUT_FIELD_INDEX = 0;

  /// <summary>
  /// Label for the input field.
  /// </summary>
  [SerializeField]
  private Text _LeftInputFieldPlaceholderText;

  /// <summary>
  /// Input field. Stores the responses from this text box for the user.
  /// </summary>
  [SerializeField]
  private OverdriveInputField _RightInputField;

  /// <summary>
  /// Gets the right input field.
  /// </summary>
  public OverdriveInputField RightInputField { get { return _RightInputField; } }
  private const int RIGHT_INPUT_FIELD_INDEX = 1;

  /// <summary>
  /// Label for the input field.
  /// </summary>
  [SerializeField]
  private Text _RightInputFieldPlaceholderText;

  [SerializeField]
  private GameObject _DOBLayoutGameObj;

  /// <summary>
  /// Input field. Stores the MONTH response from this text box for the user
  /// </summary>
  [SerializeField]
  private OverdriveInputField _MonthInputField;

  /// <summary>
  /// Gets the month input field.
  /// </summary>
  public OverdriveInputField MonthInputField { get { return _MonthInputField; } }
  /// <summary>
  /// Shares index 1 with the right field, so keyboardTypes[1] and keyboardCharacterLimits[1]
  /// configure whichever of the two is active.
  /// </summary>
  private const int MONTH_INPUT_FIELD_INDEX = 1;

  /// <summary>
  /// Input field. Stores the DAY response from this text box for the user.
  /// </summary>
  [SerializeField]
  private OverdriveInputField _DayInputField;

  /// <summary>
  /// Gets the day input field.
  /// </summary>
  public OverdriveInputField DayInputField { get { return _DayInputField; } }
  private const int DAY_INPUT_FIELD_INDEX = 2;

  /// <summary>
  /// Input field. Stores the YEAR response from this text.
  /// </summary>
  [SerializeField]
  private OverdriveInputField _YearInputField;

  /// <summary>
  /// Gets the year input field.
  /// </summary>
  public OverdriveInputField YearInputField { get { return _YearInputField; } }
  private const int YEAR_INPUT_FIELD_INDEX = 3;

  /// <summary>
  /// Initialize the view.
  /// </summary>
  /// <param name="inputFieldType">Input field type.</param>
  /// <param name="messageType">Message type.</param>
  /// <param name="messageText">Message text.</param>
  /// <param name="actionButtonText">Action button text.</param>
  /// <param name="inputFieldLabels">Input field labels.</param>
  public void Initialize(InputFieldTypes inputFieldType, MessageTypes messageType, string messageText, string actionButtonText, string[] inputFieldLabels, CustomInputKeyboardObj[] keyboardTypes, int[] keyboardCharacterLimits) {

    // Set message type

    if (messageType == MessageTypes.Button) {

      _MessageButton.gameObject.SetActive(true);
      _MessageText.gameObject.SetActive(false);

      _MessageButtonText.text = messageText;
    } else {

      _MessageButton.gameObject.SetActive(false);
      _MessageText.gameObject.SetActive(true);

      _MessageText.text = messageText;
    }

    // Set input fields.

    _LeftInputField.gameObject.SetActive(true);

    _RightInputField.gameObject.SetActive(inputFieldType == InputFieldTypes.LeftAndRight);

    _DOBLayoutGameObj.SetActive(inputFieldType == InputFieldTypes.LeftAndDOB);

    // Set action button

    _ActionButtonText.text = actionButtonText;

    // Set input field placeholders

    _LeftInputFieldPlaceholderText.text = inputFieldLabels[LEFT_INPUT_FIELD_INDEX];
    // A single label is allowed here, and the right placeholder then becomes empty.
    _RightInputFieldPlaceholderText.text = inputFieldLabels.Length <= 1 ? string.Empty : inputFieldLabels[RIGHT_INPUT_FIELD_INDEX];

    _LeftInputField.contentType = keyboardTypes[LEFT_INPUT_FIELD_INDEX].ContentType;
    _LeftInputField.inputType = keyboardTypes[LEFT_INPUT_FIELD_INDEX].InputType;
    _LeftInputField.keyboardType = keyboardTypes[LEFT_INPUT_FIELD_INDEX].KeyboardType;
    _LeftInputField.lineType = keyboardTypes[LEFT_INPUT_FIELD_INDEX].LineType;
    _LeftInputField.characterValidation = keyboardTypes[LEFT_INPUT_FIELD_INDEX].CharacterValidation;
    // Zero or a negative limit maps to 0, which InputField treats as no limit. For example, -5
    // gives 0 and 12 stays 12.
    _LeftInputField.characterLimit = keyboardCharacterLimits[LEFT_INPUT_FIELD_INDEX] <= 0 ? 0 : keyboardCharacterLimits[LEFT_INPUT_FIELD_INDEX];

    if (inputFieldType == InputFieldTypes.LeftAndRight) {
      _RightInputField.contentType = keyboardTypes[RIGHT_INPUT_FIELD_INDEX].ContentType;
      _RightInputField.inputType = keyboardTypes[RIGHT_INPUT_FIELD_INDEX].InputType;
      _RightInputField.keyboardType = keyboardTypes[RIGHT_INPUT_FIELD_INDEX].KeyboardType;
      _RightInputField.lineType = keyboardTypes[RIGHT_INPUT_FIELD_INDEX].LineType;
      _RightInputField.characterValidation = keyboardTypes[RIGHT_INPUT_FIELD_INDEX].CharacterValidation;
      _RightInputField.characterLimit = keyboardCharacterLimits[RIGHT_INPUT_FIELD_INDEX] <= 0 ? 0 : keyboardCharacterLimits[RIGHT_INPUT_FIELD_INDEX];
    } else if (inputFieldType == InputFieldTypes.LeftAndDOB) {
      _MonthInputField.contentType = keyboardTypes[MONTH_INPUT_FIELD_INDEX].ContentType;
      _MonthInputField.inputType = keyboardTypes[MONTH_INPUT_FIELD_INDEX].InputType;
      _MonthInputField.keyboardType = keyboardTypes[MONTH_INPUT_FIELD_INDEX].KeyboardType;
      _MonthInputField.lineType = keyboardTypes[MONTH_INPUT_FIELD_INDEX].LineType;
      _MonthInputField.characterValidation = keyboardTypes[MONTH_INPUT_FIELD_INDEX].CharacterValidation;
      _MonthInputField.characterLimit = keyboardCharacterLimits[MONTH_INPUT_FIELD_INDEX] <= 0 ? 0 : keyboardCharacterLimits[MONTH_INPUT_FIELD_INDEX];

      _DayInputField.contentType = keyboardTypes[DAY_INPUT_FIELD_INDEX].ContentType;
      _DayInputField.inputType = keyboardTypes[DAY_INPUT_FIELD_INDEX].InputType;
      _DayInputField.keyboardType = keyboardTypes[DAY_INPUT_FIELD_INDEX].KeyboardType;
      _DayInputField.lineType = keyboardTypes[DAY_INPUT_FIELD_INDEX].LineType;
      _DayInputField.characterValidation = keyboardTypes[DAY_INPUT_FIELD_INDEX].CharacterValidation;
      _DayInputField.characterLimit = keyboardCharacterLimits[DAY_INPUT_FIELD_INDEX] <= 0 ? 0 : keyboardCharacterLimits[DAY_INPUT_FIELD_INDEX];

      _YearInputField.contentType = keyboardTypes[YEAR_INPUT_FIELD_INDEX].ContentType;
      _YearInputField.inputType = keyboardTypes[YEAR_INPUT_FIELD_INDEX].InputType;
      _YearInputField.keyboardType = keyboardTypes[YEAR_INPUT_FIELD_INDEX].KeyboardType;
      _YearInputField.lineType = keyboardTypes[YEAR_INPUT_FIELD_INDEX].LineType;
      _YearInputField.characterValidation = keyboardTypes[YEAR_INPUT_FIELD_INDEX].CharacterValidation;
      _YearInputField.characterLimit = keyboardCharacterLimits[YEAR_INPUT_FIELD_INDEX] <= 0 ? 0 : keyboardCharacterLimits[YEAR_INPUT_FIELD_INDEX];
    }

    // Each call adds another handler. Calling Initialize twice on the same view makes every select
    // and deselect fire twice.
    _LeftInputField.onSelect += OnLeftInputFieldSelect;
    _RightInputField.onSelect += OnRightInputFieldSelect;
    _MonthInputField.onSelect += OnMonthInputFieldSelect;
    _DayInputField.onSelect += OnDayInputFieldSelect;
    _YearInputField.onSelect += OnYearInputFieldSelect;

    _LeftInputField.onDeselect += OnLeftInputFieldDeselect;
    _RightInputField.onDeselect += OnRightInputFieldDeselect;
    _MonthInputField.onDeselect += OnMonthInputFieldDeselect;
    _DayInputField.onDeselect += OnDayInputFieldDeselect;
    _YearInputField.onDeselect += OnYearInputFieldDeselect;
  }

  /// <summary>
  /// Manages presenting an error message to the user. Displaying the error will wipe out any previous message that was stored.
  /// When hiding the error, the message we wiped out will be restored.
  /// </summary>
  /// <param name="error">The error text to display.</param>
  /// <param name="persistant">If set to <c>true</c> persistant.</param>
  public void ShowError(string error, bool persistant = false) {
    
    // The message state is cached only on the first error. Consecutive errors replace the text but
    // still restore the original message.
    if (!_ShowingError) {
      
      // Store what we're about to wipe away

      _CachedMessageButtonState = _MessageButton.gameObject.activeInHierarchy;
      _CachedMessageTextState = _MessageText.gameObject.activeInHierarchy;
      
      _CachedMessageText = _MessageText.text;
      _CachedMessageTextColor = _MessageText.color;
      
      // Hide the message button or text
      
      _MessageButton.gameObject.SetActive(false);
      _MessageText.color = Color.red;
      _MessageText.gameObject.SetActive(true);
      
      _ShowingError = true;
    }

    _MessageText.text = error;

    // Stopping the old timer makes a new error get a full _ErrorTimeout instead of being cleared
    // by an earlier timer.
    if (_ShowingErrorCoroutine != null) {
      StopCoroutine(_ShowingErrorCoroutine);
    }

    // A persistent error stays until KillError is called. A pending timer has already been stopped
    // above.
    if (!persistant) {
      _ShowingErrorCoroutine = StartCoroutine(ResetError());
    }
  }

  /// <summary>
  /// Kills any error message that's currently being displayed and restores the previous message field.
  /// </summary>
  public void KillError() {
    // Does nothing when no error is showing, so nothing stale is restored over the current
    // message.
    if (_ShowingError) {
      ResetErrorText();

      if (_ShowingErrorCoroutine != null) {
        StopCoroutine(_ShowingErrorCoroutine);
      }
    }
  }

  /// <summary>
  /// Resets the error text and restores the the previous cached message state.
  /// </summary>
  private void ResetErrorText() {

    _ShowingError = false;

    _MessageText.color = _CachedMessageTextColor;
    _MessageText.text = _CachedMessageText;

    _MessageButton.gameObject.SetActive(_CachedMessageButtonState);
    _MessageText.gameObject.SetActive(_CachedMessageTextState);
  }

  /// <summary>
  /// How long the error message will stay on the screen for. This will probably be problematic once we have multiple languages.
  /// </summary>
  [SerializeField]
  private float _ErrorTimeout;

  /// <summary>
  /// Controls if we're showing an error or not.
  /// </summary>
  private bool _ShowingError;

  /// <summary>
  /// Cached message text value. Restored when the error calls.
  /// </summary>
  private string _CachedMessageText;

  /// <summary>
  /// Cached message text color value. Restored when the error calls.
  /// </summary>
  /// <remarks>
  /// We store this because we overrite the _MessageText.color value with red
  /// </remarks>
  private Color _CachedMessageTextColor = Color.clear;

  /// <summary>
  /// Cached message button active state. Restored when the error calls.
  /// </summary>
  private bool _CachedMessageButtonState;

  /// <summary>
  /// Cached message text active state.
  /// </summary>
  private bool _CachedMessageTextState;

  private Coroutine _ShowingErrorCoroutine;

  /// <summary>
  /// The error clears after _ErrorTimeout seconds. If the view is disabled first, Unity stops the
  /// coroutine and the error stays.
  /// </summary>
  private System.Collections.IEnumerator ResetError() {
    yield return new WaitForSeconds(_ErrorTimeout);
    ResetErrorText();
  }

  /// <summary>
  /// Notify observers of input field select and deselect events.
  /// </summary>
  private void OnLeftInputFieldSelect() {
    if (OnInputFieldSelect != null) {
      OnInputFieldSelect(LEFT_INPUT_FIELD_INDEX, _LeftInputField.LastKeyboardState);
    }
  }

  private void OnRightInputFieldSelect() {
    if (OnInputFieldSelect != null) {
      OnInputFieldSelect(RIGHT_INPUT_FIELD_INDEX, _RightInputField.LastKeyboardState);
    }
  }

  private void OnMonthInputFieldSelect() {
    if (OnInputFieldSelect != null) {
      // Reports RIGHT_INPUT_FIELD_INDEX (1), which has the same value as MONTH_INPUT_FIELD_INDEX.
      OnInputFieldSelect(RIGHT_INPUT_FIELD_INDEX, _MonthInputField.LastKeyboardState);
    }
  }

  private void OnDayInputFieldSelect() {
    if (OnInputFieldSelect != null) {
      OnInputFieldSelect(DAY_INPUT_FIELD_INDEX, _DayInputField.LastKeyboardState);
    }
  }

  private void OnYearInputFieldSelect() {
    if (OnInputFieldSelect != null) {
      OnInputFieldSelect(YEAR_INPUT_FIELD_INDEX, _YearInputField.LastKeyboardState);
    }
  }

  private void OnLeftInputFieldDeselect() {
    if (OnInputFieldDeselect != null) {
      OnInputFieldDeselect(LEFT_INPUT_FIELD_INDEX, _LeftInputField.LastKeyboardState);
    }
  }

  private void OnRightInputFieldDeselect() {
    if (OnInputFieldDeselect != null) {
      OnInputFieldDeselect(RIGHT_INPUT_FIELD_INDEX, _RightInputField.LastKeyboardState);
    }
  }

  private void OnMonthInputFieldDeselect() {
    if (OnInputFieldDeselect != null) {
      OnInputFieldDeselect(RIGHT_INPUT_FIELD_INDEX, _MonthInputField.LastKeyboardState);
    }
  }

  private void OnDayInputFieldDeselect() {
    if (OnInputFieldDeselect != null) {
      OnInputFieldDeselect(DAY_INPUT_FIELD_INDEX, _DayInputField.LastKeyboardState);
    }
  }

  private void OnYearInputFieldDeselect() {
    if (OnInputFieldDeselect != null) {
      OnInputFieldDeselect(YEAR_INPUT_FIELD_INDEX, _YearInputField.LastKeyboardState);
    }
  }
}
