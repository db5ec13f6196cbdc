/*
 * Tracks the vehicles reported by the native discovery bridge and exposes those that pass a chain
 * of filter delegates. A pool that calls StartDiscoveringVehicles joins a shared static list. The
 * first pool to join starts native discovery with one static callback, and the last one to leave
 * stops it. That callback passes each report to every listed pool under a lock. Each pool copies
 * the advertisement on the calling thread, then updates Vehicles and DiscoveredVehicleIds on the
 * main-thread queue and raises ContentsChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Cyvavio.Bridge;

namespace Cyvavio.Models {
  public class VehiclePool {
  
    /// <summary>
    /// Raised with Appeared by AddVehicleWithId, with Disappeared for each entry by Clear, and with
    /// the native update type after discovery handling.
    /// </summary>
    public delegate void UpdateDelegate( UpdateType changeType, Vehicle vehicle );
    public event UpdateDelegate ContentsChangedEvent;
    
    /// <summary>
    /// Holds both discovered and programmatically added vehicles, while DiscoveredVehicleIds keeps
    /// discovery order without duplicates. VehicleList walks only the id list, so a vehicle added
    /// through AddVehicleWithId alone is stored but not listed.
    /// </summary>
    public Dictionary< UInt64 , Vehicle > Vehicles = new Dictionary< UInt64, Vehicle > (); // discovered or paired, Key=uuid
    public List< UInt64 > DiscoveredVehicleIds = new List< ulong > ();
    /// <summary>
    /// UpdateFilter replaces this set as a whole from the bridge's list, and CarPoolFilter reads
    /// it.
    /// </summary>
    public HashSet< UInt64 > FilterIds = new HashSet< UInt64 > (); // if empty, every vehicle passes the car pool filter
    /// <summary>
    /// PassFilters runs these in list order, and the first false rejects the vehicle.
    /// </summary>
    public List < FilterDelegate > FilterDelegateList = new List< FilterDelegate >();  // array of filterDelegates
    public delegate bool FilterDelegate( Vehicle vehicle );
    
    public const byte MODEL_ID_KOURAI = 1;
    public const byte MODEL_ID_BOSON = 2;
    public const byte MODEL_ID_RHO = 3;
    public const byte MODEL_ID_KATAL = 4;
    public const byte MODEL_ID_CORAX = 5;
    public const byte MODEL_ID_HADION = 6;
    public const byte MODEL_ID_SPEKTRIX = 7;
    public const byte MODEL_ID_GROUNDSHOCK = 8;
    public const byte MODEL_ID_SKULL = 9;
    public const byte MODEL_ID_THERMO = 10;
    public const byte MODEL_ID_NUKE = 11;
    public const byte MODEL_ID_GUARDIAN = 12;
    public const byte MODEL_ID_BIGBANG = 14;
    public const byte MODEL_ID_FREEWHEEL = 15;
    public const byte MODEL_ID_X52 = 16;
    public const byte MODEL_ID_X52ICE = 17;
    public const byte MODEL_ID_OVERDRIVE_MIN = 8;
    public const byte MODEL_ID_OVERDRIVE_MAX = 20;
    public const byte MODEL_ID_MAMMOTH = 18;
    public const byte MODEL_ID_DYNAMO = 19;
    public const byte MODEL_ID_NUKE_PHANTOM = 20;
    public const byte MODEL_ID_MIN = 1;
    public const byte MODEL_ID_MAX = 20;
    
    /// <summary>
    /// Every named model id in ascending order; PlaceholderVehicles builds one entry per element.
    /// </summary>
    private static byte[] _ModelIds = new byte[] { 
      VehiclePool.MODEL_ID_KOURAI, 
      VehiclePool.MODEL_ID_BOSON, 
      VehiclePool.MODEL_ID_RHO, 
      VehiclePool.MODEL_ID_KATAL, 
      VehiclePool.MODEL_ID_CORAX, 
      VehiclePool.MODEL_ID_HADION, 
      VehiclePool.MODEL_ID_SPEKTRIX, 
      VehiclePool.MODEL_ID_GROUNDSHOCK, 
      VehiclePool.MODEL_ID_SKULL, 
      VehiclePool.MODEL_ID_THERMO, 
      VehiclePool.MODEL_ID_NUKE, 
      VehiclePool.MODEL_ID_GUARDIAN,
      VehiclePool.MODEL_ID_BIGBANG,
      VehiclePool.MODEL_ID_FREEWHEEL,
      VehiclePool.MODEL_ID_X52,
      VehiclePool.MODEL_ID_X52ICE,
      VehiclePool.MODEL_ID_MAMMOTH,
      VehiclePool.MODEL_ID_DYNAMO,
      VehiclePool.MODEL_ID_NUKE_PHANTOM
    };
    
    /// <summary>
    /// The named ids from Groundshock upward.
    /// </summary>
    private static byte[] _OverDriveModelIds = new byte[] { 
      VehiclePool.MODEL_ID_GROUNDSHOCK, 
      VehiclePool.MODEL_ID_SKULL, 
      VehiclePool.MODEL_ID_THERMO, 
      VehiclePool.MODEL_ID_NUKE, 
      VehiclePool.MODEL_ID_GUARDIAN,
      VehiclePool.MODEL_ID_BIGBANG,
      VehiclePool.MODEL_ID_FREEWHEEL,
      VehiclePool.MODEL_ID_X52,
      VehiclePool.MODEL_ID_X52ICE,
      VehiclePool.MODEL_ID_MAMMOTH,
      VehiclePool.MODEL_ID_DYNAMO,
      VehiclePool.MODEL_ID_NUKE_PHANTOM
    };
    /// <summary>
    /// Both properties hand out the shared static arrays themselves, so a caller writing into one
    /// changes it for every reader.
    /// </summary>
    public static byte[] ModelIds { get { return _ModelIds; } }
    public static byte[] OverDriveModelIds { get { return _OverDriveModelIds; } }
    private static Dictionary<byte, Vehicle> _PlaceholderVehicles; // lazy loaded


    // return a nicely formed Dictionary of placholder vehicles now
    public static Dictionary<byte, Vehicle> PlaceholderVehicles {
      get {
        // create placeholder vehicles on demand, lazily
        if ( _PlaceholderVehicles == null ) {
          var ph = new Dictionary <byte, Vehicle>();
          for (int i = 0; i < ModelIds.Length; i++ ) {
            byte modelId = _ModelIds[ i ];
            // With the 19 ids listed, the cache holds 19 placeholders keyed by model id, each
            // created with 0 as the second argument.
            ph[modelId] = Vehicle.CreatePlaceholderVehicle( modelId, 0 );
          }
          _PlaceholderVehicles = ph; // cache it
        }
        return _PlaceholderVehicles;
      }
    }

    /// <summary>
    /// Pools currently discovering. The list is also the lock that serialises start, stop and the
    /// native callback's loop over the pools.
    /// </summary>
    static List<VehiclePool> DiscoveryHandlers = new List<VehiclePool>();

    
    /// <summary>
    /// A pool built with the constructor alone has an empty filter list, and PassFilters then lets
    /// every vehicle through.
    /// </summary>
    public static VehiclePool CreateVehiclePool() {
      VehiclePool vehiclePool = new VehiclePool();
      vehiclePool.FilterDelegateList.Add( vehiclePool.CarPoolFilter); // minimal filterDelegate
      return vehiclePool;
    }
    
    /// <summary>
    /// Filters apply when the list is read, so changing FilterIds or the filter list changes the
    /// result without a new discovery. Ids missing from Vehicles or mapped to null are skipped.
    /// </summary>
    public List<Vehicle> VehicleList() {
      List<Vehicle> retVal = new List<Vehicle>();
      for ( int i = 0; i < DiscoveredVehicleIds.Count; i++ ){ // making sure these are the actual objects and not copies of objects
        ulong uuId = DiscoveredVehicleIds[ i ];  
          Vehicle vehicle = null;
          if ( Vehicles.TryGetValue( uuId, out vehicle ) && ( vehicle != null ) ){
            if( PassFilters( vehicle ) ) {
              retVal.Add( vehicle );
            }
          }
      }
      return retVal;
    }
    
    /// <summary>
    /// Subscribers get Disappeared for every stored vehicle before both collections are emptied;
    /// with no subscribers nothing is raised.
    /// </summary>
    public void Clear() {  
      if ( ContentsChangedEvent != null ) {
        foreach( KeyValuePair< UInt64, Vehicle > pair in Vehicles ) {
            ContentsChangedEvent( UpdateType.Disappeared, pair.Value) ; // removes
        }
      }
      Vehicles.Clear();
      DiscoveredVehicleIds.Clear();
    }
    
    /// <summary>
    /// Overwrites any existing entry for the id.
    /// </summary>
    public void AddVehicleWithId( UInt64 vehicleId ) {
      Vehicle vehicle = Vehicle.VehicleForUuId( vehicleId );
      Vehicles[ vehicleId ] = vehicle;
      // signal contents changed is this is a programatic add vs a native CB add
      if ( ContentsChangedEvent != null ) {
        ContentsChangedEvent( UpdateType.Appeared, vehicle );
      }
    }
    
    // static connect handler for all threads
    // only way to unbind with iOS is to use a static referebce
    // it can be looped through, however
    public  void StartDiscoveringVehicles () {
      // Refreshing first means the earliest reports for this pool are filtered against the
      // bridge's current list.
      UpdateFilter();
      lock( DiscoveryHandlers ) {
        // The count is taken before adding this pool. At 0 native discovery starts; at 1 or more
        // the pool just joins. Starting twice adds the pool twice, and each stop removes one
        // entry.
        bool scanning = DiscoveryHandlers.Count > 0;
        DAS.Info("VehiclePool.StartDiscoveringVehicles", "scanning instances: "+DiscoveryHandlers.Count);
        DiscoveryHandlers.Add(this);
        if ( !scanning ) {
          // A static field keeps the delegate reachable for as long as native code may call it.
          if ( nativeDiscoveryOnSingletonHandler == null ) {
            nativeDiscoveryOnSingletonHandler = new Cyvavio.Bridge.VehicleServices.DiscoveryHandler(OnNativeUpdate);
          }
          Cyvavio.Bridge.VehicleServices.StartDiscovery( nativeDiscoveryOnSingletonHandler );
        }
      }
    }
    
    static Cyvavio.Bridge.VehicleServices.DiscoveryHandler nativeDiscoveryOnSingletonHandler;
    static Cyvavio.Bridge.VehicleServices.DiscoveryHandler nativeDiscoveryOffSingletonHandler;
    
    public void StopDiscoveringVehicles () {
      lock( DiscoveryHandlers ) {
        // Removing a pool that is not listed does nothing, but if the list is empty StopDiscovery
        // is still called.
        DiscoveryHandlers.Remove(this);
        DAS.Info("VehiclePool.StopDiscoveringVehicles", "scanning instances: "+DiscoveryHandlers.Count);
        bool scanning = DiscoveryHandlers.Count > 0;
        if ( !scanning ) {
          if ( nativeDiscoveryOffSingletonHandler == null ) {
            nativeDiscoveryOffSingletonHandler = new Cyvavio.Bridge.VehicleServices.DiscoveryHandler(OnNativeUpdate);
          }
          Cyvavio.Bridge.VehicleServices.StopDiscovery( nativeDiscoveryOffSingletonHandler );
        }
      }
    }
    
    public void UpdateFilter() {
      List<ulong> uuIds = Cyvavio.Bridge.VehicleServices.GetFilter();
      // An empty list from the bridge gives an empty set, which makes CarPoolFilter pass
      // everything.
      this.FilterIds = new HashSet<ulong>( uuIds );
    }
    
    private bool PassFilters( Vehicle vehicle ) {
      // For example, with [CarPoolFilter, BosonFilter] and an empty FilterIds, a Boson vehicle
      // passes and a Kourai fails at the second delegate.
      for ( int i = 0; i < FilterDelegateList.Count; i++ ) {
        FilterDelegate fd = FilterDelegateList[ i ];
        if ( !fd( vehicle )) {
          return false;
        }
      }
      return true;
    }

    private void OnVehicleDiscovered( UInt64 uuId, UpdateType updateType, IntPtr advertisementDataPtr ) {
      // MARSHALL ON CB THREAD (fast operation)
      AdvertisementData advertisementData = ( AdvertisementData ) Marshal.PtrToStructure( advertisementDataPtr, typeof( AdvertisementData ) );
      // DISPATCH ON MAIN THREAD
      Cyvavio.DispatchQueue.MainThreadDispatchQueue.Async(()=>{
        HandleOnVehicleDiscovered( uuId, updateType, advertisementData );
      });
    }
    
    private void HandleOnVehicleDiscovered( UInt64 uuId, UpdateType updateType, AdvertisementData advertisementData ) {
      // A null lookup or a filter rejection drops the update without raising the event.
      Vehicle vehicle = Vehicle.VehicleForUuId( uuId ); 
      if ( vehicle == null ) {
        return;
      }
      if( !PassFilters( vehicle ) ) {
        return;
      }
      if ( updateType == UpdateType.Disappeared ) {
        // A vehicle that disappears stays in Vehicles and DiscoveredVehicleIds and is only marked
        // Unavailable, so VehicleList still returns it.
        vehicle.SetConnectionState( ConnectionState.Unavailable );
      } else {
        vehicle.UpdateWithAdvertisementData( advertisementData );
        if ( !Vehicles.ContainsKey ( uuId ) ) {
          Vehicles[ uuId ] = vehicle; // strictly adding
        }
        if ( !DiscoveredVehicleIds.Contains( uuId ) ) {
          DiscoveredVehicleIds.Add( uuId );
        }
      }
      
      if ( ContentsChangedEvent != null ) {
        ContentsChangedEvent( updateType, vehicle );
      }
    }
    
    /// <summary>
    /// The attribute lets Mono's ahead-of-time compiled code receive this static method as a native
    /// callback.
    /// </summary>
    [MonoPInvokeCallback(typeof(Cyvavio.Bridge.VehicleServices.DiscoveryHandler))]
    static void OnNativeUpdate( UInt64 uuId, UpdateType updateType, IntPtr advertisementDataPtr ) {
      // loop through all handlers
      lock( DiscoveryHandlers ) {
        for (int i = 0; i < DiscoveryHandlers.Count; i++ ) {
          VehiclePool vp = DiscoveryHandlers[i];
          // Each pool queues its own main-thread work, so one native report seen by two pools runs
          // the handler twice.
          vp.OnVehicleDiscovered( uuId, updateType, advertisementDataPtr );
        }
      }
    }

    // standard filter for all connected/paired/discovered cars
    private bool CarPoolFilter( Vehicle vehicle ) {
      // With FilterIds {5}, a vehicle whose UuId is 7 is rejected and 5 passes; an empty set
      // passes every vehicle.
      if ( ( FilterIds.Count > 0 ) && !FilterIds.Contains( vehicle.UuId ) ) { // if no filters, let anything pass
        return false; // so app can deem what to show and what not to
      }
      
      return true;
    }
    // standard filter each app must run through connections as needed
    public bool BosonFilter( Vehicle vehicle ) {
      // Public, so an app can add it to FilterDelegateList; it matches the model id exactly.
      if ( vehicle.ModelId == MODEL_ID_BOSON ) {
        return true;
      }
      return false;
    }
    
    public bool KouraiFilter( Vehicle vehicle ) {
      if ( vehicle.ModelId == MODEL_ID_KOURAI ) {
        return true;
      }
      return false;
    }
    
    public void ClearAllFiltersButCarPool() {
      // Leaves the filter list as CreateVehiclePool builds it.
      FilterDelegateList.Clear();
      FilterDelegateList.Add( CarPoolFilter); // minimal filterDelegate for internal part of API
    }
    
    public void RefreshExpiredVehicles() {
      // Only forwards to the bridge and changes no pool state here.
      Cyvavio.Bridge.VehicleServices.RefreshExpiredVehicles();
    }
  }
}
