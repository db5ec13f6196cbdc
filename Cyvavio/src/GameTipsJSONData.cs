/*
 * Reads tip settings and tips from a JSON resource when constructed, and splits the enabled tips
 * into a general pool and a mission pool. A counter kept in persisted preferences decides when a
 * tip screen is due. ShouldShowTipSurface raises the counter and compares it with SurfaceInterval.
 * GetAlternateTip resets the counter and draws a general tip that avoids LastIndexShown. The
 * mission methods match tips against the current mission's commander string, and callers reach the
 * shared instance through CurrentData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Cyvavio.DriveEngine;
using static Cyvavio.ApplicationServices;
using Cyvavio.MatchService;
using Cyvavio.UI;
using Cyvavio;

public class GameTipsJSONData
{
	/// <summary>
	/// Caps the redraws in GetRandomGameTip, so a one-tip pool cannot loop forever trying to avoid
	/// LastIndexShown.
	/// </summary>
	public static readonly int MAX_RANDOM_ITER = 1000;
	public static GameTipsJSONData CurrentData;
	
	public int LastIndexShown;
	public float DismissDelay;
	public float SurfaceInterval;

	public List<GameTip> GameTipsList = new List<GameTip>();
	public List<GameTip> MissionTipList = new List<GameTip>();
	
	public GameTipsJSONData()
	{
		string path = Platform.GetPathForResource( "basestation/config/gameData/gametips.json" );
		
		// With no resolved path both pools stay empty and SurfaceInterval stays 0, which makes
		// every ShouldShowTipSurface call return true.
		if (!string.IsNullOrEmpty(path))
		{
			string text = File.ReadAllText( path );
			
			JSONObject j = new JSONObject( text );
			ParseJson(j);
		}
	}
	
	private void ParseJson(JSONObject jsonData)
	{
		if(jsonData.IsArray)
		{
			foreach(JSONObject jsonObj in jsonData.list)
			{
				// Each array entry carries its own config, so with several entries the last
				// entry's delay and increment win.
				JSONObject configData = jsonObj.GetField("config");
				DismissDelay = configData.GetField("delay").n;
				SurfaceInterval = configData.GetField("increment").n;
				
				List<JSONObject> tipData = jsonObj.GetField("tips").list;
				
				foreach (JSONObject gameData in tipData)
				{
					GameTip tip = new GameTip();
					
					tip.Name = gameData.GetField("id").str;
					tip.MissionId =  gameData.GetField("mission_id").str;
					tip.PrefabName = gameData.GetField("prefab").str;
					// The JSON number is truncated toward zero, so a weight of 2.9 becomes 2.
					tip.Weight = (int)gameData.GetField("weight").n;
					tip.Enabled = gameData.GetField("enabled").b;

					// filter out disabled game tips
					if (tip.Enabled)
					{
						// A tip with an empty or absent mission id goes to the general pool; any
						// other id puts it in the mission pool.
						if (String.IsNullOrEmpty(tip.MissionId))
							GameTipsList.Add(tip);
						else
							MissionTipList.Add(tip);
					}
				}
			}
		}
		
		DAS.Debug("GameTipsJSONData.ParseJson", ToString());
		
	}
	
	// lets see if we should surface a new game tip
	public bool ShouldShowTipSurface()
	{
		IncrementSurfaceCounter();
		
		// The comparison comes after the increment: with SurfaceInterval 3 and the counter at 0,
		// calls return false, false, then true, and stay true until GetAlternateTip resets the
		// counter.
		bool ret = CyvavioPrefs.GetInt( CyvavioPrefs.Prefs.MessagingSurfaceCounter ) >= SurfaceInterval;
		return ret || HasMissionSpecificTip();
	}
	
	public bool HasMissionSpecificTip()
	{
		CampaignMission currentMission = ApplicationServices.CampaignService.CurrentCampaign.CurrentMission;
		
		if (currentMission == null) return false;
		
		string currCommander = ApplicationServices.CampaignService.GetCommanderStringForId(currentMission.CommanderId);
		
		Match match = new Match();
		
		bool hasMissionTip = MissionTipList.Any (t => t.MissionId == currCommander);
		
		return hasMissionTip && match.IsTournament;
	}
	
	public GameTip GetCurrentMissionTip()
	{
		CampaignMission currentMission = ApplicationServices.CampaignService.CurrentCampaign.CurrentMission;
		string currCommander = ApplicationServices.CampaignService.GetCommanderStringForId(currentMission.CommanderId);
		
		// Returns null when no mission tip matches; the surface counter is left unchanged here,
		// unlike GetAlternateTip.
		GameTip ret = MissionTipList.FirstOrDefault ((GameTip t) => t.MissionId == currCommander);
		return ret;
	}
	
	public GameTip GetAlternateTip() 
	{
		ResetSurfaceCounter();
		
		int randIndex = GetRandomGameTip();
		return GameTipsList[randIndex];
	}
	
	private int GetRandomGameTip()
	{
		System.Random r = new System.Random();
		
		int randIndex = r.Next(0, GameTipsList.Count());
		int iterCount = 0;
		// Redraws while the pick equals LastIndexShown, at most MAX_RANDOM_ITER times; after that
		// the repeated index is returned.
		while ( LastIndexShown == randIndex && iterCount < MAX_RANDOM_ITER )
		{
			iterCount++;
			randIndex = r.Next(0, GameTipsList.Count());
		}
		return randIndex;
	}
	
	private void IncrementSurfaceCounter()
	{
		int counter = CyvavioPrefs.GetInt( CyvavioPrefs.Prefs.MessagingSurfaceCounter );
		counter++;
		
		CyvavioPrefs.SetInt( CyvavioPrefs.Prefs.MessagingSurfaceCounter, counter );
		CyvavioPrefs.Save();
	}
	
	private void ResetSurfaceCounter()
	{
		CyvavioPrefs.SetInt( CyvavioPrefs.Prefs.MessagingSurfaceCounter, 0 );
		CyvavioPrefs.Save();
	}
	
	public override string ToString() 
	{
		StringBuilder b = new StringBuilder();
		
		b.Append("Game Tips Data Output: [ ");
		foreach(GameTip gameTip in GameTipsList)
		{
			b.Append(gameTip.ToString() + " " );
		}
		b.Append("]");
		
		return b.ToString();
	}

	/// <summary>
	/// A tip of the random pool drawn with a chance in proportion to its weight. The tips data gives each
	/// tip one weight, so the draw is the same for every game mode. Null when no tip has a weight.
	/// </summary>
	public GameTip GetWeightedTipForGameMode(GameType gameType)
	{
		// With weights 1 and 3 the total is 4: roll 0 returns the first tip (0-1<0), and rolls 1
		// to 3 return the second, giving chances of 1 in 4 and 3 in 4.
		int total = GameTipsList.Sum(t => t.Weight);
		int roll = new System.Random().Next(total);
		foreach (GameTip tip in GameTipsList)
		{
			roll -= tip.Weight;
			if (roll < 0) return tip;
		}
		// Reached when the roll never drops below zero, as when every weight is 0 and Next(0)
		// returns 0.
		return null;
	}
}
