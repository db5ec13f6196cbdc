/*
 * Holds the platform's SKU and path settings for the drive engine, and offers static lookups of
 * per-resource paths from the native DriveEngine library. The constructor fills default paths and
 * substitutes the current build target for the "<platform>" placeholder. Initialize subscribes
 * HandlePlatformData to platformData messages, and RequestPlatformData clears
 * IsDataRequestCompleted and sends the request. The reply replaces the whole settings object and
 * sets that flag, so callers poll it; the reply is handled only after Initialize has run.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using BaseStation;

namespace Cyvavio.DriveEngine {

  public class Platform {
    private PlatformBase _platformBase;
    public bool IsDataRequestCompleted;

    public static string sConfiguredSku = "overdrive";

    /// <summary>
    /// Each native call writes the path for the named resource into the builder, limited by the
    /// length passed; the wrappers pass 1024, the same capacity they request for the builder.
    /// </summary>
    [DllImport("DriveEngine")]
    private static extern uint DriveEngineGetPathForPlatformResource([MarshalAs(UnmanagedType.LPStr)] string resourceName, StringBuilder outResourcesPath, uint resourcesPathLen);

    [DllImport("DriveEngine")]
    private static extern uint DriveEngineGetInternalPathForResource([MarshalAs(UnmanagedType.LPStr)] string resourceName, StringBuilder outResourcesPath, uint resourcesPathLen);
    [DllImport("DriveEngine")]
    private static extern uint DriveEngineGetExternalPathForResource([MarshalAs(UnmanagedType.LPStr)] string resourceName, StringBuilder outResourcesPath, uint resourcesPathLen);
    [DllImport("DriveEngine")]
    private static extern uint DriveEngineGetCachesPathForResource([MarshalAs(UnmanagedType.LPStr)] string resourceName, StringBuilder outResourcesPath, uint resourcesPathLen);

    public Platform() {
      IsDataRequestCompleted = false;
      _platformBase = new PlatformBase();
      BootstrapPlatform();
      // Order matters: placeholders can only be replaced after the defaults are written.
      ReplaceEditorBuildPlatform();
    }

    private void BootstrapPlatform() {
      _platformBase.cachePath = "/tmp";
      _platformBase.resourcesPath = "/Users/build/buildAgent/work/7b881c62eea81437/build/assets/<platform>/overdrive/rams/overdrive";
      _platformBase.externalPath = "/tmp";
      _platformBase.internalPath = "/tmp";
      _platformBase.bundlePath = "/Users/build/buildAgent/work/7b881c62eea81437/build/assets/<platform>/overdrive";
    }

    public void Initialize() {
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.platformData, this, HandlePlatformData);
    }

    /// <summary>
    /// The defaults leave sku untouched; within this class only received platform data sets it.
    /// </summary>
    public string Sku { get { return _platformBase.sku; } }

    public string BundlePath { get { return _platformBase.bundlePath; } }

    public string ResourcesPath { get { return _platformBase.resourcesPath; } }

    public string CachesPath { get { return _platformBase.cachePath; } }

    public string OutputPath { get { return _platformBase.externalPath; } }

    private void ReplaceEditorBuildPlatform() {
      string buildTarget = DriveEngine.GetCurrentUnityBuildTargetString();
      // If the build target string were "Android", the bundle path's "/<platform>/" segment would
      // become "/Android/"; the cache, internal and external defaults have no placeholder and stay
      // as they are.
      _platformBase.bundlePath = _platformBase.bundlePath.Replace("<platform>", buildTarget);
      _platformBase.resourcesPath = _platformBase.resourcesPath.Replace("<platform>", buildTarget);
      _platformBase.cachePath = _platformBase.cachePath.Replace("<platform>", buildTarget);
      _platformBase.internalPath = _platformBase.internalPath.Replace("<platform>", buildTarget);
      _platformBase.externalPath = _platformBase.externalPath.Replace("<platform>", buildTarget);
    }

    public void RequestPlatformData() {
      IsDataRequestCompleted = false;
      ToEngineMessage message = new ToEngineMessage();
      message.requestPlatformData = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    }

    private void HandlePlatformData(FromEngineMessage message) {
      // The reply overwrites every path, so the placeholder substitutions made at construction no
      // longer apply.
      _platformBase = message.platformData;
      IsDataRequestCompleted = true;
    }

    public static string GetPathForResource(string resourceName) {
      // The result is whatever the native call wrote into the builder, converted to a string.
      StringBuilder resourcePath = StringUtils.GetNewStringBuilder(1024);
      DriveEngineGetPathForPlatformResource(resourceName, resourcePath, 1024);
      return resourcePath.ToString();
    }

    public static string GetInternalPathForResource(string resourceName) {
      StringBuilder resourcePath = StringUtils.GetNewStringBuilder(1024);
      DriveEngineGetInternalPathForResource(resourceName, resourcePath, 1024);
      return resourcePath.ToString();
    }

    public static string GetExternalPathForResource(string resourceName) {
      StringBuilder resourcePath = StringUtils.GetNewStringBuilder(1024);
      DriveEngineGetExternalPathForResource(resourceName, resourcePath, 1024);
      return resourcePath.ToString();
    }

    public static string GetCachesPathForResource(string resourceName) {
      StringBuilder resourcePath = StringUtils.GetNewStringBuilder(1024);
      DriveEngineGetCachesPathForResource(resourceName, resourcePath, 1024);
      return resourcePath.ToString();
    }
  }
}
