/*
 * Byte-backed enums used by the external interface for pause states, item action states, shop item
 * kinds, keyboard display, mission progress, account sessions, steering and store categories.
 * Every type except SteeringDecision counts up from zero.
 */
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;

namespace Cyvavio.DriveEngine.ExternalInterface 
{
	public enum GamePauseState : byte
	{
		/// <summary>
		/// The pause reasons after None run from 1 to 5, but their order differs from
		/// GamePausedReason: VehicleDisconnected is 3 here and 2 there, so casting a value between
		/// the two types changes its meaning.
		/// </summary>
		GamePauseStateNone = 0,
		GamePauseStateUserRequested,
		GamePauseStateUserDisconnected,
		GamePauseStateVehicleDisconnected,
		GamePauseStateAIVehicleDisconnected,
		GamePauseStateUnrecognizedTrack
	}

	public enum ItemActionState : byte
	{
		ItemActionStateReady = 0,
		ItemActionStateInUse,
		ItemActionStateNotUsable,
		ItemActionStateCharging,
		ItemActionStateCoolingDown,
	}

	public enum ItemShopType : byte
	{
		Item = 0,
		Upgrade,
		Consumable,
		Unknown
	}

	public enum KeyboardDisplayState : byte
	{
		Open,
		Closed,
	}

	public enum MissionState : byte
	{
		Locked,
		Unlocked,
		Completed,
		Unknown
	}

	public enum ProfileAccountConnectionState : byte
	{
		ProfileAccountConnectionStateInvalidSession,		// use indices rather than bitflags for states
		ProfileAccountConnectionStateValidSession
	}

	public enum SteeringDecision: sbyte
	{
		/// <summary>
		/// The sbyte base lets left and right sit at -1 and +1 around Stop = 0, which is also the
		/// default.
		/// </summary>
		SteeringDecisionLeft = -1,
		SteeringDecisionStop = 0,
		SteeringDecisionRight = 1
	}

	public enum StoreCategory : byte
	{
		StoreCategoryUnknown = 0,
		StoreCategoryStarterKit,
		StoreCategoryExpansionCars,
		StoreCategoryTracks,
		StoreCategoryAccessories,
		StoreCategoryPromotions,
		StoreCategoryBundles,
		StoreCategoryCozmo,
	}
}
