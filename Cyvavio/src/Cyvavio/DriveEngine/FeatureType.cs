/*
 * Lists unlockable features, stored as a byte with explicit values 0 to 15, so members may be
 * reordered freely, but a value, once used, must not change.
 */
namespace Cyvavio.DriveEngine
{
	/// <summary>
	/// Different game features that can be unlocked.
	/// </summary>
	public enum FeatureType : byte
	{
		Store = 0,
	    Apple_Pay = 1,
	    Use_WorldMap = 2,
	    Onboarding_CrashCourse = 3,
	    Messaging_Surface = 4,
	    Training_Module = 5,
	    Directed_Play = 6,
	    Virtual_Rewards = 7,
	    Foxtrot = 8,
	    Nuke_Ghost = 9,
	    Navigation_System = 10,
	    New_Account_Flow = 11,
	    Coins_Instead_Of_Loot = 12,
	    Campaign_Refactor = 13,
	    Audio_Dev = 14,
	    Content_Unlock = 15,
	}
}
