/*
 * Polls Wi-Fi and Bluetooth state about once a second and reports both through
 * OnNetworkConnectionUpdate, but only while a handler is attached.
 */
using UnityEngine;
using Cyvavio.DriveEngine;
namespace Cyvavio
{
  public class NetworkStatus : BaseBehaviour
  {
    public delegate void NetworkStatusDelegate(bool wifi, bool ble);
    public NetworkStatusDelegate OnNetworkConnectionUpdate;

    private const float INTERVAL_MSEC = 1000.0f;
    private float _LastUpdateTimeMsec;
    protected override void Awake() { base.Awake(); }
    void Update()
    {
      if (OnNetworkConnectionUpdate != null)
      {
        // Time.time is in seconds, so it is scaled to milliseconds; since the last time starts at
        // 0, the first report comes once more than 1000 ms of game time has passed.
        float ctime = Time.time * 1000.0f;
        float delta = ctime - _LastUpdateTimeMsec;

        if (delta > INTERVAL_MSEC)
        {
          _LastUpdateTimeMsec = ctime;
          CheckNetworkStatus();
        }
      }
    }

    private void CheckNetworkStatus()
    {
      bool wifi = ApplicationServices.IsWifiConnected();
      bool ble = ApplicationServices.IsBluetoothEnabled();
      if (OnNetworkConnectionUpdate != null)
      {
        OnNetworkConnectionUpdate(wifi, ble);
      }
    }
  }
}
