/*
 * Shows one medal's image, title, description and XP reward as a modal view; the presenter
 * instantiates it and calls the setters before presenting it. The exit button dismisses the view
 * and then destroys its game object, since each opening creates a new instance.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

public class ProfileMedalDetailView : ViewController {
  [SerializeField] private OverdriveButton _ExitButton;
  [SerializeField] private OverdriveImage _MedalImage;
  [SerializeField] private Text _MedalTitle;
  [SerializeField] private Text _MedalDesc;
  [SerializeField] private Text _MedalXPCount;

  protected override void OnLoad() {
    base.OnLoad();
    _ExitButton.onClick.AddListener(() => {
      CloseView();
    });
  }

  private void CloseView() {
    DismissViewController();
    Object.Destroy(gameObject);
  }

  public void SetMedalImage(string medalSpriteKey)
  {
    _MedalImage.SetSpriteFromKey(medalSpriteKey);
  }

  public void SetMedalTitle(string title) {
    _MedalTitle.text = title;
  }

  public void SetMedalDesc(string desc) {
    _MedalDesc.text = desc;
  }

  public void SetXPCount(string xpCount)
  {
    // An XP string of "50" is shown as "XP: 50".
    _MedalXPCount.text = "XP: " + xpCount;
  }
}
