using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;

/// <summary>
/// Consent toggles with a sign-up button. The third toggle is hidden unless three are requested.
/// </summary>
public class sb_AccountFlow_Toggles_View : View {
  public enum ToggleTypes {
    TwoVertical, ThreeVertical
  }

  /// <summary>
  /// Toggle0.
  /// </summary>
  [SerializeField]
  private Toggle _Toggle0;

  /// <summary>
  /// Gets the toggle0.
  /// </summary>
  public Toggle Toggle0 { get { return _Toggle0; } }

  /// <summary>
  /// Toggle1.
  /// </summary>
  [SerializeField]
  private Toggle _Toggle1;

  /// <summary>
  /// Gets the toggle1.
  /// </summary>
  public Toggle Toggle1 { get { return _Toggle1; } }

  /// <summary>
  /// Toggle2.
  /// </summary>
  [SerializeField]
  private Toggle _Toggle2;

  /// <summary>
  /// Gets the toggle2.
  /// </summary>
  public Toggle Toggle2 { get { return _Toggle2; } }

  /// <summary>
  /// Sign up.
  /// </summary>
  [SerializeField]
  private Button _SignUpButton;

  /// <summary>
  /// Gets the sign up button.
  /// </summary>
  public Button SignUpButton { get { return _SignUpButton; } }

  /// <summary>
  /// Text for toggle 0.
  /// </summary>
  [SerializeField]
  private Text _Toggle0Text;

  /// <summary>
  /// Text for toggle 1.
  /// </summary>
  [SerializeField]
  private Text _Toggle1Text;

  /// <summary>
  /// Text for toggle 2.
  /// </summary>
  [SerializeField]
  private Text _Toggle2Text;

  /// <summary>
  /// Text for sign up button.
  /// </summary>
  [SerializeField]
  public Text _SignUpButtonText;

  /// <summary>
  /// Initialize the view.
  /// </summary>
  public void Initialize(ToggleTypes toggleType, string[] toggleText, string signUpButtonText) {
    // Hides the parent object of the third toggle so its whole row disappears, not just the
    // checkbox.
    _Toggle2.transform.parent.gameObject.SetActive(toggleType == ToggleTypes.ThreeVertical);

    _Toggle0Text.text = toggleText[0];
    _Toggle1Text.text = toggleText[1];
    // toggleText needs at least 2 entries. A third is optional when only two toggles are shown.
    _Toggle2Text.text = toggleText.Length <= 2 ? string.Empty : toggleText[2];

    _SignUpButtonText.text = signUpButtonText;

    // Listeners accumulate if Initialize is called again, which would play the sound once per
    // call.
    _Toggle0.onValueChanged.AddListener(PlayAudioEvent);
    _Toggle1.onValueChanged.AddListener(PlayAudioEvent);
    _Toggle2.onValueChanged.AddListener(PlayAudioEvent);
  }

  private void PlayAudioEvent(bool value) {
    GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);
  }

}
