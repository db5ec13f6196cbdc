/*
 * Takes a one-time snapshot of device, connectivity and app details when it is constructed. The
 * dev panel and each ODDPage read its string fields for display, so the values go stale until a
 * new DevInfo is built.
 */
using System;
using UnityEngine;

public struct DevInfo {

  public bool HasWifi;
  public bool HasBLE;

  public String SystemRAM;
  public String SystemOS;
  public String SystemCPU;
  public String SystemModel;
  public String SystemGPU;
  public String SystemRes;
  public String SystemDPI;
  public String GameID;
  public String AppVersion;

  // This string will match the device ID in the cloud debug file.
  public String DeviceID;

  public DevInfo(Cyvavio.SceneContext context) {
    HasWifi = Cyvavio.ApplicationServices.GetWifiSSIDName() != "Disconnected";
    HasBLE = Cyvavio.ApplicationServices.IsBluetoothEnabled();

    // systemMemorySize is in megabytes. Above 1024 it is shown in gigabytes as a float, so 2048
    // gives "2 GB" and 3000 gives "2.9296875 GB", while exactly 1024 stays "1024 MB".
    var ram = SystemInfo.systemMemorySize;
    if (ram > 1024) {
      SystemRAM = ram / 1024f + " GB";
    } else {
      SystemRAM = ram + " MB";
    }

    SystemOS = SystemInfo.operatingSystem;
    SystemCPU = SystemInfo.processorType;
    SystemModel = SystemInfo.deviceModel;
    SystemGPU = SystemInfo.graphicsDeviceName;
    SystemRes = string.Format("{0}x{1}",
                              Screen.currentResolution.width,
                              Screen.currentResolution.height);
    SystemDPI = Screen.dpi.ToString();

    GameID = CyvavioPrefs.GetKey(CyvavioPrefs.Prefs.CurrentGameId);
    AppVersion = Cyvavio.ApplicationServices.GetAppVersion();

    DeviceID = Cyvavio.ApplicationServices.GetDeviceID();
  }
}
