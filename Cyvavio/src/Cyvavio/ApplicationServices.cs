using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio.DriveEngine;
using UnityEngine;

namespace Cyvavio {
  /// <summary>
  /// The registry of the app's services. DriveEngineContext.LoadServices calls Initialize once the drive
  /// engine has its data: the services are made and initialized one a frame on the context's behaviour,
  /// and the request's Progress and State follow. From then on every screen reaches them through the
  /// static members here (ApplicationServices.GameService, .ProfileService, ...).
  /// It also carries the drive engine's state (OnDriveEngineStateChanged) and the feature gate.
  /// </summary>
  public static partial class ApplicationServices {
    /// <summary>The drive engine's state; Loading while it loads its data, LoadInit and later once loaded.</summary>
    public enum RushHourState {
      None,
      Error,
      Loading,
      LoadInit
    }

    /// <summary>Raised with (old state, new state) when the drive engine reports a new state.</summary>
    public static event Action<RushHourState, RushHourState> OnDriveEngineStateChanged;

    private static RushHourState _DriveEngineState = RushHourState.None;
    public static RushHourState DriveEngineState { get { return _DriveEngineState; } }

    /// <summary>The drive engine reports its state here.</summary>
    public static void SetDriveEngineState(RushHourState newState) {
      var oldState = _DriveEngineState;
      if (oldState == newState) {
        return;
      }
      _DriveEngineState = newState;
      DAS.Info("ApplicationServices.DriveEngineState", oldState + " => " + newState);
      if (OnDriveEngineStateChanged != null) {
        OnDriveEngineStateChanged(oldState, newState);
      }
    }

    /// <summary>
    /// Called by DriveEngine.Initialize once the plug-in is up: hooks the app-wide state (feature
    /// toggles and the like) to the engine messages that carry it.
    /// </summary>
    public static void RegisterApplicationStateHandlers() {
      DAS.Debug("ApplicationServices.RegisterApplicationStateHandlers", string.Empty);
      RegisterEngineMessageHandlers();
    }

    static partial void RegisterEngineMessageHandlers();

    private static bool _HasLoaded = false;
    /// <summary>True once every service is made and initialized.</summary>
    public static bool HasLoaded { get { return _HasLoaded; } }

    /// <summary>
    /// Makes and initializes the services, one a frame on the given behaviour (the drive engine
    /// context), and settles the request: Progress goes from 0 to 1, then State is Success.
    /// </summary>
    public static void Initialize(MonoBehaviour context, LoadDataAsyncRequest request) {
      request.State = LoadDataAsyncRequest.States.InProgress;
      request.Progress = 0.0f;
      context.StartCoroutine(LoadServices(request));
    }

    private static IEnumerator LoadServices(LoadDataAsyncRequest request) {
      var steps = ServiceSteps();
      for (int i = 0; i < steps.Count; i++) {
        steps[i]();
        request.Progress = (float)(i + 1) / steps.Count;
        yield return null;
      }
      _HasLoaded = true;
      DAS.Info("ApplicationServices.Initialize", "Services loaded");
      request.Progress = 1.0f;
      request.State = LoadDataAsyncRequest.States.Success;
    }

    /// <summary>Each service's making and initializing, in order.</summary>
    private static List<Action> ServiceSteps() {
      var steps = new List<Action>();
      AddServiceSteps(steps);
      return steps;
    }

    static partial void AddServiceSteps(List<Action> steps);

    private static void InitializeService<T>(ref T service, string name) where T : IService, new() {
      DAS.Debug("ApplicationServices.Initialize", name);
      // The start again (a later boot scene) replaces the service: the one it replaces leaves the engine's messages.
      if (service != null) ExternalInterfaceMessageDispatcher.Dispatcher.UnsubscribeAll(service);
      service = new T();
      service.Initialize();
    }

    /// <summary>The features the engine's feature toggles turn on; a feature never set is off.</summary>
    public static class FeatureGate {
      private static readonly Dictionary<FeatureType, bool> _Enabled = new Dictionary<FeatureType, bool>();

      public static bool IsFeatureEnabled(FeatureType feature) {
        bool enabled;
        return _Enabled.TryGetValue(feature, out enabled) && enabled;
      }

      public static void SetFeatureEnabled(FeatureType feature, bool enabled) {
        _Enabled[feature] = enabled;
      }
    }
  }
}
