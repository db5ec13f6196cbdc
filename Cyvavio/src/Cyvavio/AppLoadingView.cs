using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Manager class for App Loading view.
/// Shows the logo at launch and transitions into the next screen.
/// </summary>
namespace Cyvavio {
  /// <summary>
  /// Loading screen that brings up the drive engine, its cloud data and the application services,
  /// then opens the first real scene.
  /// </summary>
  public class AppLoadingView : MonoBehaviour {
    [SerializeField]
    private float _LogoDisplayDuration_s = 2.0f;
    [SerializeField]
    private float _FadeDelay_s = 1.0f;

    [SerializeField]
    UnityEngine.UI.Image _ProgressSliderImage = null;
    [SerializeField]
    UnityEngine.UI.Image _Background = null;
    [SerializeField]
    UnityEngine.UI.Image _CyvavioLogo = null;

    private AsyncOperation _Async = null;

    private int _NumPrefabsToPrecache = 0;

    /// <summary>
    /// Static, so it keeps its value across scene loads; nothing in this class reads or writes it.
    /// </summary>
    public static string LastEditorScene = null;

    [DllImport("DriveEngine")]
    public static extern void NativeSetUnityGLContextInitialized();

    void Start() {
      // initialize DOTween
      // Note that this initialization is usually done automatically, but DriveEngineContext.Initialize() needs the Graphics.deviceId,
      // and these lines of code allow us to invoke it on the first frame rather than the 2nd frame that DOTween typically waits until
      DOTween.Init(false, true);

      StartCoroutine(LoadApplication());
    }

    /// <summary>
    /// Scene activation is held back until the load reaches 0.9, the point where Unity stops
    /// advancing progress while allowSceneActivation is false. Setting it true then lets the scene
    /// switch.
    /// </summary>
    void Update() {
      if (_Async != null) {
        if (_Async.progress >= 0.9f) {
          if (!_Async.isDone) {
            _Async.allowSceneActivation = true;
          }
        }
      }
    }

    /// <summary>
    /// First thing the application loading screen does, is loading drive engine cloud data.
    /// Once that's done, application services (platform services) are loaded.
    /// 
    /// If the application services are loaded, a new level is loaded, and all application services are available from the
    /// newly loaded level.
    /// 
    /// </summary>
    IEnumerator LoadApplication() {
      // Waits one frame so the graphics device is up before the native context and the drive
      // engine are initialized.
      yield return new WaitForEndOfFrame();

      DAS.Event("app.loading.start", string.Empty);

      //Pass a ptr to this instance of the UnityGLContext back to C++ so we can aquire locks on the context
      //so we don't have race conditions.
      NativeSetUnityGLContextInitialized();

      _ProgressSliderImage.fillAmount = 0.0f;

      // in the case where the plugin is not available (no Drive engine plugin on the editor)
      // stop here.
      if (!DriveEngine.DriveEngine.IsPluginAvailable()) {
        DAS.Error(this.ToString() + ".LoadApplication", "Drive Engine Plugin not available!");
        yield break;
      }

      // don't let app go to sleep while loading
      Screen.sleepTimeout = SleepTimeout.NeverSleep;

      // initialize the main driveEngine context
      DriveEngineContext.Initialize();

      // initialize the drive engine
      DriveEngineContext.sInstance.InitializeDriveEngine();

      // fade out the cyvavio logo against the default background
      StartCoroutine(FadeOutLogo());

      // start downloading/caching drive engine cloud data
      var request = DriveEngineContext.sInstance.LoadDriveEngineDataAsync();
      // The first phase has no real progress value, so the bar creeps up by deltaTime/20 and is
      // capped at half. At 60 fps that is about 0.0008 a frame, so it reaches 0.5 after about ten
      // seconds.
      while (request.State == LoadDataAsyncRequest.States.InProgress || request.State == LoadDataAsyncRequest.States.Pending) {
        // Wait for DriveEngine to finish downloading stuff
        yield return null;
        var value = _ProgressSliderImage.fillAmount;
        value += Time.deltaTime / 20.0f;
        value = Mathf.Clamp(value, 0.0f, 0.5f);
        _ProgressSliderImage.fillAmount = value;
      }

      // stop if there was an error in the request
      if (request.State == LoadDataAsyncRequest.States.Fail) {
        DAS.Error(this.ToString() + ".LoadApplication", "Drive Engine failed to load data!");
      } else if (request.State == LoadDataAsyncRequest.States.Success) {
        // start filling in the loading slider
        request = DriveEngineContext.sInstance.LoadServices();

        // pull down level data and such.
        while (request.State == LoadDataAsyncRequest.States.InProgress || request.State == LoadDataAsyncRequest.States.Pending) {
          // Wait for DriveEngine to finish downloading stuff
          yield return null;
          // The second phase maps service progress onto the upper half of the bar, so 0.4 progress
          // shows as 0.7.
          var value = _ProgressSliderImage.fillAmount;
          value = 0.5f + (request.Progress / 2.0f);
          value = Mathf.Clamp(value, 0.5f, 1.0f);
          _ProgressSliderImage.fillAmount = value;
        }

        // stop if there was an error in the request
        if (request.State == LoadDataAsyncRequest.States.Fail) {
          DAS.Error(this.ToString() + ".LoadApplication", "Application Services failed to load!");
        } else if (request.State == LoadDataAsyncRequest.States.Success) {
          // Settings are loaded before PrecacheUI starts, and the scene choice that PrecacheUI
          // leads to runs only after that.
          DriveEngineContext.sInstance.LoadAppSettings();

          // load the appropriate level
          StartCoroutine(PrecacheUI());
          StartCoroutine(TestCyvavioLabReporting());
          // Forces the bar full, because the loop above ends before it draws the final progress.
          _ProgressSliderImage.fillAmount = 1.0f;
        }
      }
    }

    IEnumerator LoadHomeScreen() {
      DAS.Event("app.loading.loading_home_screen", string.Empty);
      // at this point we have a good DriveEngine context.
      if (ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Navigation_System)) {
        _Async = SceneManager.LoadSceneAsync("CyvavioStoryboardScene");
      } else {
        var lastSelectedScene = GetLastSelectedScene();
        // An empty stored scene name means no scene was saved, so the default root scene is used.
        if (string.Empty == lastSelectedScene) {
          DAS.Info("AppLoadingView.LoadLevelAsync", "Next Scene");
          _Async = SceneManager.LoadSceneAsync("RootUI_Scene");
        } else {
          DAS.Info("AppLoadingView.LoadLevelAsync", "Last Selected Scene: " + lastSelectedScene);
          _Async = SceneManager.LoadSceneAsync(lastSelectedScene);
        }
      }
      // Keeps the new scene from activating on its own; Update turns activation on once progress
      // reaches 0.9.
      _Async.allowSceneActivation = false;

      while (!_Async.isDone) {
        yield return _Async;
      }

      DAS.Event("app.loading.load_level_complete", string.Empty);
    }

    /// <summary>
    /// The logo fades first, then the background fades after the logo is gone. Both waits use
    /// _FadeDelay_s so each fade finishes before the next step.
    /// </summary>
    IEnumerator FadeOutLogo() {
      DAS.Event("app.loading.start_fading_logo", string.Empty);
      _Background.gameObject.SetActive(true);
      yield return new WaitForSeconds(_LogoDisplayDuration_s);
      _CyvavioLogo.CrossFadeAlpha(0.0f, _FadeDelay_s, false);
      yield return new WaitForSeconds(_FadeDelay_s);
      yield return new WaitForEndOfFrame();
      _Background.CrossFadeAlpha(0.0f, _FadeDelay_s, false);
      yield return new WaitForSeconds(_FadeDelay_s);
      DAS.Event("app.loading.finished_fading_logo", string.Empty);
      yield return null;
    }

    /// <summary>
    /// The list is empty, so the counter stays at zero and the home screen loads at once. Every
    /// added name must reach PrecachePrefab's decrement, or the wait loop never ends.
    /// </summary>
    IEnumerator PrecacheUI() {
      var prefabsToPrecache = new string[] { };

      foreach (var prefabName in prefabsToPrecache) {
        _NumPrefabsToPrecache++;
        StartCoroutine(PrecachePrefab(prefabName));
      }

      while (_NumPrefabsToPrecache > 0) {
        yield return null;
      }

      StartCoroutine(LoadHomeScreen());
    }

    /// <summary>
    /// Instantiation is deferred by one frame. The counter is decremented last, so the home screen
    /// waits for this instantiation to finish.
    /// </summary>
    IEnumerator PrecachePrefab(string prefabName) {
      yield return null;

      PrefabLoader.Instance.InstantiatePrefab(prefabName);

      DAS.Info("AppLoadingView.PrecachePrefab", prefabName);

      _NumPrefabsToPrecache--;
    }


    /// <summary>
    /// Activates the "report_test" experiment and logs which variation was assigned. Any key other
    /// than treatment or control is reported as unassigned, together with its status.
    /// </summary>
    private IEnumerator TestCyvavioLabReporting() {
      var profileId = ApplicationServices.ProfileService.GetLocalProfile().ProfileUuid;
      if (String.IsNullOrEmpty(profileId)) {
        DAS.Warn("AppLoadingView.TestCyvavioLabReporting", "ProfileUuid is empty");
      } else {
        string variationKey;
        var status = ApplicationServices.CyvavioLabActivateExperiment("report_test", profileId, out variationKey);
        DAS.Info("AppLoadingView.CyvavioLabReportTest", "profileId: " + profileId + " status: " + status
          + " variationKey: " + ((variationKey == null) ? String.Empty : variationKey));
        if (variationKey == "treatment") {
          DAS.Event("AppLoadingView.TestCyvavioLabReporting", "assigned: treatment");
        } else {
          if (variationKey == "control") {
            DAS.Event("AppLoadingView.TestCyvavioLabReporting", "assigned: control");
          } else {
            DAS.Event("AppLoadingView.TestCyvavioLabReporting", "unassigned: " + status);
          }
        }

      }
      yield break;
    }

    public static string GetLastSelectedScene() {
      var ret = string.Empty;
      ret = CyvavioPrefs.GetString(CyvavioPrefs.Prefs.LastSelectedScene, string.Empty);
      return ret;
    }

    public static void SetLastSelectedScene(string sceneName) {
      CyvavioPrefs.SetString(CyvavioPrefs.Prefs.LastSelectedScene, sceneName);
    }
  }
}
