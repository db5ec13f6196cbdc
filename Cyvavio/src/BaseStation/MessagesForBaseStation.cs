/*
 * Byte-backed enums for script notifications, SDK data requests, driving-direction intent, SDK
 * error kinds, and light effects and identifiers. None of them sets explicit values, so each
 * member's number is its position counted from zero, and inserting a member shifts every later
 * value.
 */
using System;

namespace BaseStation
{
	public enum EScriptNotificationType : byte
	{
	    Created,
	    CreationError,
	    Running,
	    RunError,
	    Stopped,
	    StopError,
	    Completed,
	    Deleted,
	    DeletionError,		
	}

	public enum ESdkDataRequestType : byte
	{
	    SdkPlaybackSeqNameReq
	}

	public enum ESdkDrivingDirIntent : byte
	{
	    NoIntent,
	    Forward,
	    Reverse
	}

	public enum ESdkErrorType : byte
	{
	    NoError,
	    VehicleScriptConfigError,
	    InvalidEnumError,
	    InvalidVehicleIdError,
	    InvalidVehicleCommand,
	    DataRequestError
	}

	public enum ESdkLightEffect : byte
	{
	    Steady,
	    Fade,
	    Throb,
	    Flash,
	    Random
	}

	public enum ESdkLightId : byte
	{
	    Headlights,
	    Brakelights,
	    MachineGuns,
	    Damage

	}
}
