/*
 * A developer panel row with a title, a play/stop button and a volume slider, which it exposes to
 * its owner as two C# events. Start connects the Unity UI callbacks so that they raise those
 * events, and owners may subscribe at any time before a press.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.Dev {
  public class VolumeChannelPanel : MonoBehaviour {

    public delegate void ButtonPressed();
    public delegate void SliderValueChanged(float volumeValue);

    public event ButtonPressed ButtonDelegate;
    public event SliderValueChanged SliderDelegate;

    [SerializeField]
    private Text _Title;

    [SerializeField]
    private Button _PlayStopButton;

    [SerializeField]
    private Slider _VolumeSlider;

    public float VolumeValue {
      get {
        return _VolumeSlider.value;
      }
      set {
        _VolumeSlider.value = value;
      }
    }

    public void SetTitle(string title) {
      _Title.text = title;
    }

    public void SetButtonTitle(string title) {
      // This finds the first Text under the button, the button's own object included; if there is
      // none, the title stays unchanged.
      Text buttonText = _PlayStopButton.gameObject.GetComponentInChildren<Text>();
      if (buttonText != null) {
        buttonText.text = title;
      }
    }

    void Start() 
    {
      _PlayStopButton.onClick.AddListener(() => {
        if (ButtonDelegate != null) {
          ButtonDelegate();
        }
      });

      // A Unity slider raises onValueChanged when its value is set from code and changes, so
      // setting VolumeValue also notifies SliderDelegate.
      _VolumeSlider.onValueChanged.AddListener((float value) => {
        if (SliderDelegate != null) {
          SliderDelegate(VolumeValue);
        }
      });
    }
  }
}
