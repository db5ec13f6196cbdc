/*
 * Wraps the DriveEngine vehicle API: discovery, advertisement and proximity updates, connection
 * state, renaming, firmware updates and a vehicle id filter. Most methods pass their arguments
 * straight through and return the native OperationStatus. The rest convert managed data first:
 * they pin a UTF-8 name, copy lists into arrays, or read arrays back with a bounded buffer or a
 * size-then-fill pattern. Handlers given here are held only by native code, so callers must keep
 * their own reference to each delegate for as long as it may be called back; otherwise the garbage
 * collector may reclaim it.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Cyvavio.Bridge {
  internal static class VehicleServices {
    /// <summary>
    /// Sizes the buffer and caps the copy in GetAvailableFirmwareVersions. It is a mutable static,
    /// so a change takes effect on the next call.
    /// </summary>
    public static uint MAX_FIRMWARE_VERSIONS = 50;

    /// <summary>
    /// Callback signatures handed to native code; each one receives the vehicle's 64-bit id as its
    /// first argument.
    /// </summary>
    public delegate void FirmwareUpdateProgressHandler(ulong uuId, float progress);
    public delegate void FirmwareUpdateCompletionHandler(ulong uuId, FirmwareUpdateStatus status);
    public delegate void DiscoveryHandler(ulong uuId, UpdateType updateType, IntPtr advertisementData);
    public delegate void AdvertisementUpdateHandler(ulong uuId, IntPtr advertisementData);
    public delegate void ProximityUpdateHandler(ulong uuId, int rssi, Proximity proximity);
    public delegate void ConnectionStateHandler(ulong uuId, OperationStatus status);
    public delegate void NameUpdateHandler(ulong uuId, OperationStatus status);

    [DllImport("DriveEngine", EntryPoint = "VehicleServicesStartDiscovery")]
    private static extern OperationStatus VehicleServicesStartDiscovery(DiscoveryHandler handler);

    [DllImport("DriveEngine", EntryPoint = "VehicleServicesStopDiscovery")]
    private static extern OperationStatus VehicleServicesStopDiscovery(DiscoveryHandler handler);

    [DllImport("DriveEngine", EntryPoint = "VehicleServicesStartBroadcastingAdvertisementUpdates")]
    private static extern OperationStatus VehicleServicesStartBroadcastingAdvertisementUpdates(ulong uuId, AdvertisementUpdateHandler advHandler, ProximityUpdateHandler proximityHandler);

    [DllImport("DriveEngine", EntryPoint = "VehicleServicesStopBroadcastingAdvertisementUpdates")]
    private static extern OperationStatus VehicleServicesStopBroadcastingAdvertisementUpdates(ulong uuId, AdvertisementUpdateHandler advHandler, ProximityUpdateHandler proximityHandler);

    [DllImport("DriveEngine", EntryPoint = "VehicleServicesSetDesiredConnectionState")]
    private static extern OperationStatus VehicleServicesSetDesiredConnectionState(ulong uuId, DesiredConnectionState connectionState, ConnectionStateHandler handler);

    /// <summary>
    /// Takes a raw byte pointer and a one-byte length rather than a string, so SetName does the
    /// encoding and pinning.
    /// </summary>
    [DllImport("DriveEngine", EntryPoint = "VehicleServicesSetName")]
    private static extern OperationStatus VehicleServicesSetName(ulong uuId, IntPtr name, byte len, NameUpdateHandler handler);

    [DllImport("DriveEngine", EntryPoint = "VehicleServicesSetFirmwareUpdateHandlers")]
    private static extern OperationStatus VehicleServicesSetFirmwareUpdateHandlers(FirmwareUpdateProgressHandler progressHandler, FirmwareUpdateCompletionHandler completionHandler);

    [DllImport("DriveEngine", EntryPoint = "VehicleServicesRequestFirmwareUpdate")]
    private static extern OperationStatus VehicleServicesRequestFirmwareUpdate(ulong uuId, UInt16 version, uint options);

    [DllImport("DriveEngine", EntryPoint = "NativeVehicleServiceGetCurrentFirmware")]
    private static extern ushort NativeVehicleServiceGetCurrentFirmware();

    [DllImport("DriveEngine", EntryPoint = "NativeVehicleServiceGetAvailableFirmwareVersions")]
    private static extern uint NativeVehicleServiceGetAvailableFirmwareVersions(ushort[] versions, uint maxVersions);

    [DllImport("DriveEngine", EntryPoint="VehicleServicesSetVehicleFilterEnabled")]
    private static extern OperationStatus VehicleServicesSetVehicleFilterEnabled(bool enabled);

    [DllImport("DriveEngine", EntryPoint="VehicleServicesSetVehicleFilter")]
    private static extern OperationStatus VehicleServicesSetVehicleFilter( ulong[] vehicleIds, uint len );

    /// <summary>
    /// Returns the filter's size. GetFilter calls it first with zero and null to learn that size,
    /// then again with a buffer of that size.
    /// </summary>
    [DllImport("DriveEngine", EntryPoint="VehicleServicesGetVehicleFilter")]
    private static extern uint VehicleServicesGetVehicleFilter( uint len, ulong[] outVehicleIds );

    [DllImport("DriveEngine", EntryPoint="VehicleServicesRefreshExpiredVehicles")]
    private static extern void VehicleServicesRefreshExpiredVehicles();

    [DllImport("DriveEngine", EntryPoint="VehicleServicesDiscoverVirtualVehicles")]
    private static extern void VehicleServicesDiscoverVirtualVehicles( ulong[] vehicleIds, uint len, uint setCount );

    public static OperationStatus StartDiscovery(DiscoveryHandler handler)
    {
      return VehicleServicesStartDiscovery(handler);
    }

    public static OperationStatus StopDiscovery(DiscoveryHandler handler)
    {
      return VehicleServicesStopDiscovery(handler);
    }

    public static OperationStatus StartBroadcastingAdvertisementUpdates(ulong uuId, AdvertisementUpdateHandler advHandler, ProximityUpdateHandler proximityHandler)
    {
      return VehicleServicesStartBroadcastingAdvertisementUpdates(uuId, advHandler, proximityHandler);
    }

    public static OperationStatus StopBroadcastingAdvertisementUpdates(ulong uuId, AdvertisementUpdateHandler advHandler, ProximityUpdateHandler proximityHandler)
    {
      return VehicleServicesStopBroadcastingAdvertisementUpdates(uuId, advHandler, proximityHandler);
    }

    public static OperationStatus SetDesiredConnectionState(ulong uuId, DesiredConnectionState connectionState, ConnectionStateHandler handler)
    {
        return VehicleServicesSetDesiredConnectionState(uuId, connectionState, handler);
    }

    /// <summary>
    /// name must not be null, since UTF8.GetBytes throws on null.
    /// </summary>
    public static OperationStatus SetName(ulong uuId, string name, NameUpdateHandler handler) {
      byte[] bytes = System.Text.Encoding.UTF8.GetBytes (name);
      // The cast keeps the byte count modulo 256: a 300-byte name is passed with length 44, while
      // the full array stays pinned.
      byte len  = (byte) System.Text.Encoding.UTF8.GetByteCount (name);
      // Pinning stops the garbage collector from moving the array while native code reads through
      // ptr. The handle is freed as soon as the call returns, so the pointer is valid only during
      // that call.
      var gch   = GCHandle.Alloc( bytes, GCHandleType.Pinned );
      var ptr   = gch.AddrOfPinnedObject();
      var os    = VehicleServicesSetName( uuId, ptr, len, handler );
      gch.Free();
     return os;
    }

    public static OperationStatus SetFirmwareUpdateHandlers(FirmwareUpdateProgressHandler progressHandler, FirmwareUpdateCompletionHandler completionHandler) {
      return VehicleServicesSetFirmwareUpdateHandlers(progressHandler, completionHandler);
    }

    /// <summary>
    /// The options flags reach native code as their raw uint value.
    /// </summary>
    public static OperationStatus UpdateFirmware(ulong uuId, UInt16 version, FirmwareUpdateOptions options) {
      return VehicleServicesRequestFirmwareUpdate(uuId, version, (uint)options);
    }

    public static UInt16 GetCurrentFirmware () {
      return NativeVehicleServiceGetCurrentFirmware();
    }

    /// <summary>
    /// Clears the list, then copies at most MAX_FIRMWARE_VERSIONS entries. The native count is
    /// returned as is, so a reported 60 adds 50 versions but returns 60.
    /// </summary>
    public static uint GetAvailableFirmwareVersions ( List<ushort> versions )
    {
      versions.Clear();
      ushort[] arr = new ushort[MAX_FIRMWARE_VERSIONS];
      uint count = NativeVehicleServiceGetAvailableFirmwareVersions( arr, MAX_FIRMWARE_VERSIONS );

      for( int i=0; i<count && i<MAX_FIRMWARE_VERSIONS; ++i )
      {
        versions.Add( arr[i] );
      }

      return count;
    }

    public static OperationStatus SetFilterEnabled( bool enabled )
    {
      return VehicleServicesSetVehicleFilterEnabled( enabled );
    }

    /// <summary>
    /// Copies the list into an array and passes its length; an empty list sends a zero-length
    /// filter.
    /// </summary>
    public static OperationStatus SetFilter( List<ulong> vehicleIds )
    {
      ulong[] arr = vehicleIds.ToArray();
      return VehicleServicesSetVehicleFilter( arr, (uint)arr.Length );
    }

    /// <summary>
    /// Uses two native calls. The first, with length 0 and no buffer, only returns how many ids the
    /// filter holds; zero gives an empty list with no second call, and otherwise a buffer of
    /// exactly that size is filled.
    /// </summary>
    public static List<ulong> GetFilter( )
    {
      // Get the length of the array
      ulong[] nullArr = null;
      uint len = VehicleServicesGetVehicleFilter( 0, nullArr );
      if( len == 0 )
      {
        return new List<ulong>();
      }
      else
      {
        ulong[] arr = new ulong[len];
        // The count from this second call is not checked: all len slots are returned, and any slot
        // native code leaves untouched stays zero.
        VehicleServicesGetVehicleFilter( len, arr );
        return new List<ulong>(arr);
      }
    }

    public static void RefreshExpiredVehicles( )
    {
      VehicleServicesRefreshExpiredVehicles();
    }

    public static void DiscoverVirtualVehicles( List<ulong> vehicleIdList, uint setCount )
    {
      ulong[] arr = vehicleIdList.ToArray();
      uint len = (uint)arr.Length;
      VehicleServicesDiscoverVirtualVehicles( arr, len, setCount );
    }
  }
}
