/*
 * Builds one button per fixture listed by NewGuyDev, each pushing the named dev view onto the
 * visible view's navigation, plus a back button that pops it. NewGuyDev must be assigned before
 * Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestFixtureController : MonoBehaviour, IGlobalDevView {

  [SerializeField]
  private GameObject _ButtonPrefab;
  [SerializeField]
  private GameObject _ViewContainer;
  [SerializeField]
  private GameObject _ButtonContainer;

  [SerializeField]
  private Button _BackButton;

  private GameObject _View;
  private bool _BackButtonHidden;

  public NewGuyDev NewGuyDev { get; set; }

  private void Start() {
    foreach (var fixture in NewGuyDev.Fixtures) {
      GameObject button = Instantiate(_ButtonPrefab);

      // label is declared inside the loop, so each click handler pushes its own fixture's view.
      var label = Cyvavio.ViewService.GetPrefabFromViewController(fixture);
      button.GetComponentInChildren<Text>().text = label;

      button.transform.SetParent(_ButtonContainer.transform);
      button.transform.localScale = Vector3.one;
      button.GetComponent<Button>().onClick.AddListener(() => {
        // The back button's hidden flag is saved before the push so that back can restore it after
        // popping with a 0.3 second fade.
        _BackButtonHidden = SceneDirector.Instance.CurrentVisibleView.
          NavigationController.NavigationBar.BackButtonHidden;

        SceneDirector.Instance.CurrentVisibleView.DevPushView(label);

      });
    }

    _BackButton.onClick.AddListener(back);
  }

  private void back() {
    SceneDirector.Instance.CurrentVisibleView.NavigationController.PopViewController(
      Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade, 0.3f, null);

    SceneDirector.Instance.CurrentVisibleView.NavigationController.NavigationBar.BackButtonHidden =
      _BackButtonHidden;
  }

}
