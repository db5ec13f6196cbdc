/*
 * Byte-backed enums for commander images and stars, license categories, avatar parts and bodies,
 * loot rewards and interaction styles.
 */
using Cyvavio.DriveEngine.GameService;

namespace Cyvavio.DriveEngine.ExternalInterface.MetaGame 
{
	public enum CommanderImageType : byte
	{
		Invalid = 0,
		FullBody,
		Head,
		Torso,
	}

	public enum CommanderStarType : byte
	{
		Zero = 0,
		One,
		Two,
		Three,
	}

	public enum DrivingLicenseCategory : byte
	{
		/// <summary>
		/// This enum starts at 1 and has no zero member, so a default value of 0 matches none of
		/// CAR, NONE or TRUCK.
		/// </summary>
		CAR = 1,
		NONE = 2,
		TRUCK = 3,
	}

	public enum EAvatarBodyPartType : byte
	{
		Head,
		Chest,
		Belt,
		Gloves
	}

	public enum EAvatarBodyType : byte
	{
		Male,
		Female
	}

	public enum ELootDropRewardType : byte
	{
		Invalid = 0,
		Item,
		Upgrade,
		Coins,
		LootBox,
	}

	public enum InteractionStyle : byte
	{
		singleshot,
		hold,
		charge,
	}
}
