namespace Cyvavio.DriveEngine.NetworkService
{
	/// <summary>
	/// Plain indices, not the bits of ConnectionFlags: Wifi is 3 here but 4 there.
	/// </summary>
	public enum ConnectionType : byte
	{
	    NoConnection = 0,   // No connection type
	    VirtualWifi = 1,    // Wifi connection on the same route on a wifi access point connected to a router 
	    VirtualNet = 2,     // Wifi connection across the net
	    Wifi = 3,            // Test wifi connection local test wifi accesspoint connection only
	    BLE = 4
	};

	//Reserved id 0
	public enum DeviceType : byte
	{
	    Reserved = 0
	};

    public enum EmotionRequestType  : byte
    {
        Invalid = 0,                    // placeholder for invalid value
        Start = 1,
        Stop  = 2
    }

    public enum SkuType : byte
    {
	    Unknown = 0,
	    Overdrive,
	    Foxtrot
    }
}
