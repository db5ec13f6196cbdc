/*
 * Runs a developer settings screen. OnLoad attaches one handler per button. Back pops the screen,
 * and the car pool and sound board buttons present a view modally. The remaining buttons call the
 * application services' crash helpers for each layer and a BLE recovery call, each logging a debug
 * line first. The navigation bar is hidden each time the screen finishes transitioning in.
 */
using UnityEngine.UI;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio;

/// <summary>
/// <para>Sets up the interactions for the appsettings dev view</para>
/// </summary>
namespace Cyvavio.Dev
{
  public class AppSettings_Dev_ViewController : Cyvavio.Core.UI.Navigation.ViewController
  {
    [SerializeField]
    private Button BackButton;

    [SerializeField]
    private Button CarPoolButton;

    [SerializeField]
    private Button SoundBoardButton;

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

    [SerializeField]
    private Button RecoverBLE;

    protected override void OnLoad()
    {
      base.OnLoad();

      // Each lambda only forwards to a private handler, so a handler can change without touching
      // this wiring.
      BackButton.onClick.AddListener(() => { OnBackButtonPressed(); });
      CarPoolButton.onClick.AddListener(() => { OnCarPoolButtonPressed(); });
      SoundBoardButton.onClick.AddListener(() => { OnSoundBoardButtonPressed(); });
      CrashUnity.onClick.AddListener(() => { OnCrashUnityPressed (); });
      CrashDriveEngine.onClick.AddListener(() => { OnCrashDriveEnginePressed (); });
      CrashIOS.onClick.AddListener(() => { OnCrashIOSPressed (); });
      CrashAndroid.onClick.AddListener(() => { OnCrashAndroidPressed (); });
      RecoverBLE.onClick.AddListener(() => { OnRecoverBLEPressed(); });
    }

    protected override void DidTransitionIn()
    {
      // the top bar is disabled inside of the settings menu
      NavigationController.NavigationBarHidden = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Called when BackButton is clicked.
    /// </summary>
    private void OnBackButtonPressed()
    {
      PerformSegueWithIdentifier("Pop");
    }

    private void OnCarPoolButtonPressed()
    {
      DAS.Debug ("SettingsView.OnCarPoolButtonPressed");
      // Each press makes a new instance of the serialized car pool prefab and presents its
      // ViewController component modally.
      GameObject view = Instantiate(CarPoolView);
      if (view != null) 
      {
        ViewController vc = view.GetComponent<ViewController>();
        PresentModalViewController(vc);
      }
    }
    private void OnSoundBoardButtonPressed()
    {
      DAS.Debug ("SettingsView.OnSoundBoardButtonPressed");
      // Unlike the car pool view, this one is loaded by prefab name; if loading returns null,
      // nothing is presented.
      GameObject view = PrefabLoader.Instance.InstantiatePrefab ("SoundBoard_NavigationController");
      if (view != null) 
      {
        ViewController vc = view.GetComponent<ViewController>();
        PresentModalViewController(vc);
      }
    }

    private void OnCrashUnityPressed ()
    {
      DAS.Debug ("SettingsView.OnCrashUnityPressed");
      // These handlers call the crash helpers directly, with no confirmation step.
      ApplicationServices.CrashNullReferenceException();
    }

    private void OnCrashDriveEnginePressed ()
    {
      DAS.Debug ("SettingsView.OnCrashDriveEnginePressed");
      ApplicationServices.CrashCrashCPlusPlus();
    }

    private void OnCrashIOSPressed ()
    {
      DAS.Debug ("SettingsView.OnCrashIOSPressed");
      ApplicationServices.CrashObjC();
    }

    private void OnCrashAndroidPressed ()
    {
      DAS.Debug ("SettingsView.OnCrashAndroidPressed");
      ApplicationServices.CrashJava();
    }

    private void OnRecoverBLEPressed()
    {
      DAS.Debug ("SettingsView.OnRecoverBLEPressed");
      ApplicationServices.RecoverBLE();
    }
  }
}
