/*
 * Settings screen whose buttons switch scenes, present a car pool view modally, or call the
 * ApplicationServices crash methods. The listeners added in code exist only once Start has run.
 */
using UnityEngine;
using Cyvavio.UI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Cyvavio.Core.UI.Navigation;

public class SettingsView : ViewController {

  [SerializeField]
  private Button HomeButton;

  [SerializeField]
  private Button CarPoolButton;

  [SerializeField]
  private Button MainMenuButton;

  [SerializeField]
  private GameObject CarPoolView;

  [SerializeField]
  private Button CrashUnity;

  [SerializeField]
  private Button CrashDriveEngine;

  [SerializeField]
  private Button CrashIOS;

  [SerializeField]
  private Button CrashAndroid;

  private void Start() {
    CarPoolButton.onClick.AddListener(() => {
      OnCarPoolButtonPressed();
    });
    HomeButton.onClick.AddListener(() => {
      OnHomeButtonPressed();
    });
    MainMenuButton.onClick.AddListener(() => {
      OnMainMenuButtonPressed();
    });
    CrashUnity.onClick.AddListener(() => {
      OnCrashUnityPressed();
    });
    CrashDriveEngine.onClick.AddListener(() => {
      OnCrashDriveEnginePressed();
    });
    CrashIOS.onClick.AddListener(() => {
      OnCrashIOSPressed();
    });
    CrashAndroid.onClick.AddListener(() => {
      OnCrashAndroidPressed();
    });
  }

  private void OnHomeButtonPressed() {
    // Loading by name replaces the current scene and needs that scene in the build's scene list.
    SceneManager.LoadScene("RootUI_Scene");
  }

  private void OnCarPoolButtonPressed() {
    // The prefab copy must carry a ViewController on its root, since GetComponent looks only
    // there.
    GameObject view = Instantiate(CarPoolView);
    Cyvavio.Core.UI.Navigation.ViewController viewController = view.GetComponent<Cyvavio.Core.UI.Navigation.ViewController>();
    PresentModalViewController(viewController);
  }

  private void OnMainMenuButtonPressed() {
    SceneManager.LoadScene("OverDevHome");
  }

  private void OnCrashUnityPressed() {
    // Each crash handler logs its own name as the event with an empty message before making its
    // call, so the log entry comes before whatever the call does.
    DAS.Debug("SettingsView.OnCrashUnityPressed","");
    Cyvavio.ApplicationServices.CrashNullReferenceException();
  }

  private void OnCrashDriveEnginePressed() {
    DAS.Debug("SettingsView.OnCrashDriveEnginePressed","");
    Cyvavio.ApplicationServices.CrashCrashCPlusPlus();
  }

  private void OnCrashIOSPressed() {
    DAS.Debug("SettingsView.OnCrashIOSPressed","");
    Cyvavio.ApplicationServices.CrashObjC();
  }

  private void OnCrashAndroidPressed() {
    DAS.Debug("SettingsView.OnCrashAndroidPressed","");
    Cyvavio.ApplicationServices.CrashJava();
  }
}
