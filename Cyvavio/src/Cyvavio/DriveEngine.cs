/*
 * Static wrapper around the native DriveEngine library: it imports the plugin's entry points, sets
 * up the main-thread run loop and dispatch queue, and tracks at most one asynchronous data load.
 * Initialize subscribes OnDriveEngineStateChange to the application's engine state events, and
 * those events move the pending LoadDataAsyncRequest to InProgress, then to Success or Fail.
 * Destroy and Reload clear the shared initialized flag so that Initialize can run again.
 */
using System;
using System.Runtime.InteropServices;
using Cyvavio.DriveEngine.ExternalInterface;


namespace Cyvavio
{
  namespace DriveEngine
  {
    /// <summary>
    /// DriveEngine.
    /// </summary>
    public sealed class DriveEngine
    {

      /// <summary>
      /// Each import binds by name to the native DriveEngine library, which the runtime loads on
      /// the first call that reaches it.
      /// </summary>
      [DllImport("DriveEngine")]
      public static extern void DriveEngineCreate();

      [DllImport("DriveEngine")]
      public static extern void NativeDriveEngineReload();

      [DllImport("DriveEngine")]
      private static extern void DriveEnginePluginDestroy();

      [DllImport("DriveEngine")]
      public static extern bool DriveEnginePluginIsInstantiated();

      [DllImport("DriveEngine")]
      public static extern bool DriveEngineLoadData();

      [DllImport("DriveEngine")]
      public static extern bool DriveEngineLoadDataAsync();

      [DllImport("DriveEngine")]
      public static extern bool DriveEngineCanUseRealVehicles();

      [DllImport("DriveEngine")]
      public static extern bool NativeCyvavioUtilAreDevFeaturesEnabled();

      /// <summary>
      /// Determines whether the native DLL is available for import.
      /// </summary>
      public static bool IsPluginAvailable()
      {
        bool isAvailable = false;
        try
        {
          // Any import call makes the runtime load the library, so a missing library shows up here
          // as DllNotFoundException. The returned value is ignored, and other exception types are
          // not caught.
          DriveEnginePluginIsInstantiated();
          isAvailable = true;
        }
        catch (DllNotFoundException exception)
        {
          DAS.Debug("DriveEngine.IsPluginAvailable", "DLL not found: " + exception.ToString());
        }
        return isAvailable;
      }

      private static DriveEngine _Instance = null;

      /// <summary>
      /// Singleton Initialized tool. After calling Initialize once,
      /// this following check is used.
      /// </summary>
      private static bool _Initialized = false;

      /// <summary>
      /// True once Initialize has run.
      /// </summary>
      public static bool IsInitialized()
      {
        return _Initialized;
      }

      /// <summary>
      /// Initialize DriveEngine with UI dumb terminal message exchange.
      /// </summary>
      public static void Initialize()
      {
        // A repeated call only logs, so handlers are not attached a second time while the flag is
        // set.
        if (_Initialized)
        {
          DAS.Info("DriveEngine.Initialize", "already initialized");
          return;
        }

        // The main-thread dispatch queue is set up here because OnDriveEngineStateChange posts its
        // load result onto it.
        RunLoop.Initialize();

        var messageHandler = new MessageDispatchHandler();
        RunLoop.MainThreadRunLoop.AddHandler(messageHandler);

        DispatchQueue.MainThreadDispatchQueue.Initialize();

        // InitializePlugin returns true without any native call, so the registration branch below
        // always runs.
        bool initialized = InitializePlugin();

        DAS.Info("DriveEngine.Initialize", "");
        
        if (initialized)
        {
          ApplicationServices.RegisterApplicationStateHandlers();
          if (_LoadDataAsyncHandler == null)
            _LoadDataAsyncHandler = OnDriveEngineStateChange;
          // Delegates made from the same static method compare equal, so removing before adding
          // leaves OnDriveEngineStateChange subscribed only once.
          ApplicationServices.OnDriveEngineStateChanged -= _LoadDataAsyncHandler;
          if (_LoadDataAsyncHandlerCheck == null)
            _LoadDataAsyncHandlerCheck = OnDriveEngineStateChange;
          ApplicationServices.OnDriveEngineStateChanged += _LoadDataAsyncHandlerCheck;
        }

        _Initialized = true;
      }


      /// <summary>
      /// The single pending load request, or null when none is waiting; OnDriveEngineStateChange
      /// resolves it and then clears it.
      /// </summary>
      private static LoadDataAsyncRequest _DriveEngineLoadRequest;

      private static Action<ApplicationServices.RushHourState, ApplicationServices.RushHourState> _LoadDataAsyncHandlerCheck;
      private static Action<ApplicationServices.RushHourState, ApplicationServices.RushHourState> _LoadDataAsyncHandler;  

      public static LoadDataAsyncRequest LoadDataAsync()
      {
        // Only one request is tracked, so an older request is marked Fail before it is replaced
        // and gets no further updates.
        if (_DriveEngineLoadRequest != null)
        {
          DAS.Info("DriveEngine.LoadDataAsync", "Killing existing request");
          _DriveEngineLoadRequest.State = LoadDataAsyncRequest.States.Fail;
        }
        _DriveEngineLoadRequest = new LoadDataAsyncRequest();

        DAS.Info("DriveEngine.LoadDataAsync", "Assigning new request");
        var request = _DriveEngineLoadRequest;
        // If the native call does not start a load, the caller still gets a request object,
        // already set to Fail, and nothing is left pending.
        if (!DriveEngineLoadDataAsync())
        {
          request.State = LoadDataAsyncRequest.States.Fail;
          _DriveEngineLoadRequest = null;
          return request;
        }
        return _DriveEngineLoadRequest;
      }

      public static void LoadData()
      {
        DAS.Info("DriveEngine.LoadData", "");
        DriveEngineLoadData();
      }

      private static void OnDriveEngineStateChange(ApplicationServices.RushHourState oldState, ApplicationServices.RushHourState newState)
      {
        DAS.Info("DriveEngine.OnDriveEngineStateChange", oldState + " => " + newState);
        // Leaving Loading ends the load. For example, Loading to LoadInit, or to any state ordered
        // at or after LoadInit, gives Success; a state ordered before LoadInit gives Fail.
        if (oldState == ApplicationServices.RushHourState.Loading && newState != ApplicationServices.RushHourState.Loading)
        {
          // The field is read when the queued action runs, not when the state changed, so it
          // resolves whichever request is pending at that time.
          DispatchQueue.MainThreadDispatchQueue.Async(() =>
           {
             if (_DriveEngineLoadRequest == null)
               return;
             if (newState >= ApplicationServices.RushHourState.LoadInit)
             {
               _DriveEngineLoadRequest.State = LoadDataAsyncRequest.States.Success;
               _DriveEngineLoadRequest = null;
             }
             else
             {
               _DriveEngineLoadRequest.State = LoadDataAsyncRequest.States.Fail;
               _DriveEngineLoadRequest = null;
             }
           });
        }
        if (newState == ApplicationServices.RushHourState.Loading && _DriveEngineLoadRequest != null)
        {
          _DriveEngineLoadRequest.State = LoadDataAsyncRequest.States.InProgress;
        }
      }

      /// <summary>
      /// Call before Unity-framework scene is destroyed,
      /// to free Native data structures.
      /// </summary>
      public static void Destroy()
      {
        // The queue and run loop are torn down first. A failing native destroy is only logged, and
        // the flag is cleared either way.
        DispatchQueue.MainThreadDispatchQueue.DestroyAllInEditor();

        RunLoop.DestroyAllInEditor();

        try
        {
          DriveEnginePluginDestroy();
          DAS.Info("DriveEngine.Destroy", "OK");
        }
        catch
        {
          DAS.Info("DriveEngine.Destroy", "FAIL");
        }

        _Initialized = false;
      }

      /// <summary>
      /// Initialize DriveEngine plugin.
      /// </summary>
      /// <returns>True on success.</returns>
      public static bool InitializePlugin()
      {
        return true;
      }

      /// <summary>
      /// Re-initialize the native DriveEngine.
      /// </summary>
      public static void Reload()
      {
        try
        {
          // The flag is cleared only when the native reload returns without throwing; if it
          // throws, the flag keeps its value.
          NativeDriveEngineReload();
          _Initialized = false;
          DAS.Info("DriveEngine.Reload", "OK");
        }
        catch
        {
          DAS.Error("DriveEngine.Reload", "FAIL");
        }
      }

      public static string GetCurrentUnityBuildTargetString()
      {
        return null;
      }
    }
  }
}
