using UnityEngine;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.MatchService;
using Cyvavio.Bridge;



public class VersusPlayerSlot : BaseBehaviour, IPlayerListViewCell
{
	[SerializeField]
	private OverdriveImage _AvatarImage;

	[SerializeField]
	private AvatarController _PlayerAvatar;

	[SerializeField]
	private OverdriveImage _TierImage;

	[SerializeField]
	private OverdriveImage _VehicleImage;

	// Avatar controller for setting the commanders/player
	public GamePlayerAvatarCell Avatar { get; set; }




	/// <summary>
	/// Fills the slot from live player data. The tier badge shows only for tiers 1 to the badge key
	/// count and never for drones.
	/// </summary>
	public void SetGamePlayerData(GamePlayerData data, bool isLeft)
	{
		Avatar.GamePlayerData = data;

		Avatar._IsReversed = isLeft;


		// Get the commander tier as well
		byte commanderTier = data.GetCommander().Tier;
		// Tier 0 or a tier past the badge table would fall outside BADGE_RESOURCE_KEYS, so the
		// badge is hidden instead.
		if (commanderTier > 0 &&
			commanderTier <= CommanderType.BADGE_RESOURCE_KEYS.Length &&
			!data.IsDrone())
		{
			// Tiers start at 1 while the table starts at 0, so tier 1 uses key index 0.
			string commanderTierResourceKey = CommanderType.BADGE_RESOURCE_KEYS[commanderTier - 1];
			_TierImage.gameObject.SetActive(true);
			_TierImage.SetSpriteFromKey(commanderTierResourceKey);
		}
		else
		{
			_TierImage.gameObject.SetActive(false);
		}

		// If we're on the left team, we want a facing-right image
		var vehicleImageType = (isLeft ? VehicleImageType.Right : VehicleImageType.Left);

		_VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(data.Vehicle.ModelId, vehicleImageType, Cyvavio.Bridge.VehicleImageSize.Large));
	}




	/// <summary>
	/// Fills the slot from a lobby slot. Drones get no avatar, commanders get an id and a badge,
	/// and players get their avatar.
	/// </summary>
	public void SetGameSlot(Slot slot, bool isLeft)
	{
		// Hide the avatar by default
		Avatar.gameObject.SetActive(slot.IsDrone == false);

		// try loading this slot as a commander
		if (slot.IsCommander)
		{
			Avatar.CommanderId = slot.CommanderID;


			// Get the commander tier as well
			byte commanderTier = CommanderType.GetCommanderType(slot.CommanderID).Tier;
			if (commanderTier > 0 &&
				commanderTier <= CommanderType.BADGE_RESOURCE_KEYS.Length &&
				!slot.IsDrone)
			{
				string commanderTierResourceKey = CommanderType.BADGE_RESOURCE_KEYS[commanderTier - 1];
				_TierImage.gameObject.SetActive(true);
				_TierImage.SetSpriteFromKey(commanderTierResourceKey);
			}
			else
			{
				_TierImage.gameObject.SetActive(false);
			}
		}
		// Player
		else if (slot.IsPlayer)
		{
			Avatar.Avatar = slot.Avatar;
		}

		// Left-team avatars are reversed so that both teams face each other.
		Avatar._IsReversed = isLeft;


		// If we're on the left team, we want a facing-right image
		VehicleImageType vehicleImageType = (isLeft ? VehicleImageType.Right : VehicleImageType.Left);

		_VehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(slot.VehicleTypeID, vehicleImageType, Cyvavio.Bridge.VehicleImageSize.Large));
	}
}
