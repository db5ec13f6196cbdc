/*
 * Wires the home menu's four buttons to scene loads. Most handlers record the chosen scene with
 * AppLoadingView.SetLastSelectedScene before loading it. The version label is set through
 * DispatchMain rather than directly in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeView : Cyvavio.MainThreadBehaviour
{
  [SerializeField]
  private Button AppButton, OverDevButton, GarageButton, SettingsButton;
  [SerializeField]
  private Text VersionText;

  // Use this for initialization
  private void Start()
  {
    AppButton.onClick.AddListener(() => AppButtonPressed());
    OverDevButton.onClick.AddListener(() => OverDevButtonPressed());
    GarageButton.onClick.AddListener(() => GarageButtonPressed());
    SettingsButton.onClick.AddListener(() => SettingsButtonPressed());

    DispatchMain(() => { VersionText.text = Cyvavio.ApplicationServices.GetAppVersion(); });
  }

  void AppButtonPressed()
  {
    // The scene is recorded before the load begins, under the same name string that is passed to
    // the load.
    Cyvavio.AppLoadingView.SetLastSelectedScene("RootUI_Scene");
    SceneManager.LoadSceneAsync("RootUI_Scene");
  }

  void AppButtonLongPress()
  {
  }

  void OverDevButtonPressed()
  {
    Cyvavio.AppLoadingView.SetLastSelectedScene("OverDev");
    SceneManager.LoadSceneAsync("OverDev");
  }

  void GarageButtonPressed()
  {
    Cyvavio.AppLoadingView.SetLastSelectedScene("ProtoGarage");
    SceneManager.LoadSceneAsync("ProtoGarage");
  }

  void SettingsButtonPressed()
  {
    // LoadScene loads synchronously, unlike the LoadSceneAsync used by the first three handlers,
    // and this handler records no last scene.
    SceneManager.LoadScene("Settings");
  }

  void AccountsButtonPressed()
  {
    Cyvavio.AppLoadingView.SetLastSelectedScene("Accounts");
    SceneManager.LoadScene("Accounts");
  }

  void StoreButtonPressed()
  {
    Cyvavio.AppLoadingView.SetLastSelectedScene("StoreScene");
    SceneManager.LoadScene("StoreScene");
  }

  void ProfileButtonPressed()
  {
  }
}
