/*
 * On load, hooks the continue button to the "Welcome_Push" segue; the view does nothing else.
 */
using Cyvavio.UI;
using UnityEngine;
using Cyvavio.Core.UI.Navigation;

public class OnboardingPeelFilm_VC_OD : ViewController {
  [SerializeField] OverdriveButton _ContinueButton;
  protected override void OnLoad() {
    base.OnLoad();
    initView();
  }
  private void initView() {
    _ContinueButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("Welcome_Push");
    });
  }
}
