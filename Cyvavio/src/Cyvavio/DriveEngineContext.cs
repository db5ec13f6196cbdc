/*
 * Keeps one persistent Unity component that drives the DriveEngine plugin's lifecycle for the app.
 * Initialize adds a GameObject carrying this component when none is registered. Awake registers
 * the first instance, destroys any later duplicate and keeps the survivor across scene loads.
 * Callers then initialize the engine, start an asynchronous data load whose state Update copies
 * into IsDriveEngineLoaded each frame, load services and load app settings. On quit the engine is
 * destroyed.
 */
using Cyvavio;
using Cyvavio.DriveEngine;
using System;
using UnityEngine;

namespace Cyvavio {
  public sealed class DriveEngineContext : MonoBehaviour {
    /// <summary>
    /// Native dev-features flag captured by LoadAppSettings; it stays null until then, and
    /// CachedAreNativeDevFeaturesEnabled reads null as false.
    /// </summary>
    private static bool? _CachedDevFeaturesEnabled = null;

    private bool _IsDriveEngineInitialized = false;
    private LoadDataAsyncRequest _DriveEngineLoadDataRequest = null;

    private static DriveEngineContext _sInstance;
    public static DriveEngineContext sInstance { 
      get { 
        if (null == _sInstance) {
          // Falls back to a scene search when Awake has not yet registered an instance; the result
          // can still be null if no component exists.
          _sInstance = FindObjectOfType<DriveEngineContext>();
        }
        
        return _sInstance;
      } 
    }

    private bool _IsDriveEngineLoaded;
    public bool IsDriveEngineLoaded { get { return _IsDriveEngineLoaded; } }

    #region Unity Monobehaviour Methods
    private void Awake() {
      if (null != _sInstance) {
        DAS.Info("DriveEngineContext.Initialize", "Drive Engine Context Already Exists, Destroying this instance.");
        GameObject.Destroy(gameObject);
        return;
      }

      _sInstance = this;
      DontDestroyOnLoad(gameObject);      
    }

    private void Update() {
      // Recomputed every frame from the latest request, so the flag is false until the state
      // reaches Success and would drop back if the state changed again.
      if (null != _DriveEngineLoadDataRequest) {
        _IsDriveEngineLoaded = (_DriveEngineLoadDataRequest.State == LoadDataAsyncRequest.States.Success);
      }
    }

    private void OnApplicationQuit() {
      if (DriveEngine.DriveEngine.IsPluginAvailable()) {
        DAS.Info("DriveEngineContext.OnApplicationQuit",string.Empty);
      } else {
        Debug.Log("DriveEngineContext -- OnApplicationExit");
      }
      
      DriveEngine.DriveEngine.Destroy();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// The static field is not set here; the new component's Awake assigns it when AddComponent
    /// runs.
    /// </summary>
    public static void Initialize() {
      if (null != _sInstance) {
        DAS.Info("DriveEngineContext.Initialize", "Already Exists.");
      } else {
        DAS.Debug("DriveEngineContext.Initialize", "Adding GameObject(DriveEngineContext)");
        var go = new GameObject("DriveEngineContext");
        go.AddComponent<DriveEngineContext>();
      }

      DAS.Info("DriveEngineContext.Initialize", "Complete");
    }

    public void InitializeDriveEngine() {
      // The event is logged before the guard, so repeat calls still emit it even though the engine
      // initializes only once.
      DAS.Event("app.loading.initializing_drive_engine", String.Empty);
      if (_IsDriveEngineInitialized) {
        return;
      }

      DriveEngine.DriveEngine.Initialize();
      _IsDriveEngineInitialized = true;
    }

    public LoadDataAsyncRequest LoadDriveEngineDataAsync() {
      DAS.Info("DriveEngineContext.LoadDriveEngineDataAsync", "Started loading Drive Engine data asynchronously");
      // Replaces any earlier request, so Update tracks only the most recent load.
      _DriveEngineLoadDataRequest = DriveEngine.DriveEngine.LoadDataAsync();
      return _DriveEngineLoadDataRequest;
    }

    public LoadDataAsyncRequest LoadServices() {
      var loadDataRequest = new LoadDataAsyncRequest();
      DAS.Info("DriveEngineContext.LoadServices", String.Empty);
      // The caller gets the same request object passed to ApplicationServices.Initialize, so its
      // state reflects whatever that service does with it.
      ApplicationServices.Initialize(this, loadDataRequest);
      return loadDataRequest;
    }

    public void LoadAppSettings() {
      DAS.Event("app.loading.loading_app_settings", String.Empty);
      // Queried once per call and kept in the static field; a later call overwrites it.
      _CachedDevFeaturesEnabled = DriveEngine.DriveEngine.NativeCyvavioUtilAreDevFeaturesEnabled();
      DAS.Info("DriveEngineContext.CachedDevFeaturesEnabled", "Setting permanent value of: " + _CachedDevFeaturesEnabled.Value);
      Cyvavio.UI.DataReportingHelper.OnApplicationStarted();
      Cyvavio.Audio.GameAudioClient.OnApplicationStarted();
    }

    public void SetDevFeaturesEnabled(bool newVal) {
      CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.DevFeaturesEnabled, (newVal ? 1 : 0) );
    }

    /// <summary>
    /// Both gates must allow: the native check and the stored pref. An unset pref defaults to 1, so
    /// with the native flag true the result is true until SetDevFeaturesEnabled(false) stores 0.
    /// Unlike the cached variant, this asks the native side on every call.
    /// </summary>
    public bool AreDevFeaturesEnabled() {
      byte defaultDevFeaturesEnabled = 1;

      return DriveEngine.DriveEngine.NativeCyvavioUtilAreDevFeaturesEnabled() && CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.DevFeaturesEnabled, defaultDevFeaturesEnabled) != 0;
    }

    public bool DriveEngineCanUseRealVehicles() {
      return DriveEngine.DriveEngine.DriveEngineCanUseRealVehicles();
    }

    public static bool CachedAreNativeDevFeaturesEnabled() {
      return _CachedDevFeaturesEnabled != null && _CachedDevFeaturesEnabled.Value;
    }

    #endregion
  }
}
