/*
 * Holds data for the results screens. PreResultsProfileValues snapshots the local profile's name,
 * rank, stars, coins and vehicle XP figures. ResultsRewardData collects the stars, points and loot
 * image names awarded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using DG.Tweening;

using static Cyvavio.ApplicationServices;
using Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.DriveEngine.GameService;
using Cyvavio.DriveEngine;
using Cyvavio;

public class PreResultsProfileValues
{		
	public string name;
	public int rank;
	public int currStars;
	public int maxStars;
	public int coins;
	
	/// <summary>
	/// Compares the stored next-level XP with the profile's live XP, capped below level 20:
	/// nextLvlXP 500 with current XP 520 at level 7 gives true, and any level of 20 or more gives
	/// false.
	/// </summary>
	public bool WillLevelUP
	{
		get{
			ProfileData pd = ApplicationServices.ProfileService.GetLocalProfile();
			byte currentVehicleTypeId = GetVehicleTypeId();
			return (nextLvlXP <= pd.GetVehicleXP(currentVehicleTypeId)) && (pd.GetVehicleLevel(currentVehicleTypeId) < 20u);
		}
	}
	
	public uint vXP;
	public uint currLvlXP;
	public uint nextLvlXP;
	public uint vRank;
	public byte vehicleTypeId;
	
	/// <summary>
	/// This constructor leaves the vehicle XP fields at 0, so WillLevelUP compares against a
	/// next-level XP of 0 and holds whenever the level is below 20.
	/// </summary>
	public PreResultsProfileValues(string n, int r, int cS, int mS, int c, byte v)
	{
		name = n; rank = r; currStars = cS; maxStars = mS; coins = c; vehicleTypeId = v;
	}
	
	public PreResultsProfileValues()
	{
		vehicleTypeId = GetVehicleTypeId();
		
		ProfileData pd = ApplicationServices.ProfileService.GetLocalProfile();
		
		name = pd.GetName();
		rank = (int)pd.GetRank();
		currStars = (int)pd.GetStarCount();
		maxStars = (int)pd.GetMaxStarCount();
		coins = (int)pd.Coins;
		
		vXP = pd.GetVehicleXP(vehicleTypeId);
		currLvlXP = pd.GetVehicleXPForCurrentLevel(vehicleTypeId);
		nextLvlXP = pd.GetVehicleXPForNextLevel(vehicleTypeId);
		vRank = pd.GetVehicleLevel(vehicleTypeId);
	}
	
	private byte GetVehicleTypeId()
	{
		Lobby gameLobby = SceneDirector.Instance.Context.Lobby;
		return gameLobby.LocalPlayer.Vehicle.ModelId;
	}
}

public class ResultsRewardData
{
	public uint StarsAwarded = 0;
	public uint PointsAwarded = 0;
	
	public List<string> GarageLootImages = new List<string>();
	public List<string> ProfileLootImages = new List<string>();
	
	public ResultsRewardData() {}
	
	public void Reset()
	{
		StarsAwarded = 0;
		PointsAwarded = 0;
		// New lists are assigned rather than cleared, so any list reference taken before Reset
		// keeps its old contents.
		GarageLootImages = new List<string>();
		ProfileLootImages = new List<string>();
	}
}
