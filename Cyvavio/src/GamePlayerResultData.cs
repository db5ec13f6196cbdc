/*
 * Stores one player's match results: combat counts, rank, time, laps, and lists of achievements,
 * bounties, medals and commander stars. GetPointsEarned adds StarPoints to the totals from
 * GetMedalPointsEarned and GetBountyPointsEarned. Clone builds a copy with new lists and new entry
 * objects, so edits to the copy's entries leave the source untouched. The constructor leaves all
 * four lists null, so ToString and Clone need all four assigned, and the points methods need
 * Medals and Bounties assigned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Cyvavio.DriveEngine.GameService;

public class GamePlayerResultData
{
    public UInt32 PlayerId;
    public Single DamageDealt;
    public Single DamageReceived;
    public UInt16 Deaths;
    public UInt16 Kills;
    public UInt16 Points;
    public UInt32 Rank;
    public UInt32 TeamRank;
    public Single TotalTimeInMatch;
    public UInt32 Laps;
    public UInt32 StarPoints;
    /// <summary>
    /// Null until assigned by the code that fills this result, because the constructor does not
    /// create the lists.
    /// </summary>
    public List<AchievementType> Achievements;
    public List<BountyData> Bounties;
    public List<MedalData> Medals;
    public List<CommanderStarData> Stars;
    public String VehicleImage;
    public uint LooseLootDropsAwarded;
    public uint CoinValue;

    public GamePlayerResultData()
	{

	}

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("Player Results Data");
        sb.Append("PlayerId: " + this.PlayerId);
        sb.Append(" DamageDealt: " + this.DamageDealt);
        sb.Append(" DamageReceived: " + this.DamageReceived);
        sb.Append(" Deaths: " + this.Deaths);
        sb.Append(" Kills: " + this.Kills);
        sb.Append(" Points: " + this.Points);
        sb.Append(" Rank: " + this.Rank);
        sb.Append(" TeamRank: " + this.TeamRank);
        sb.Append(" TotalTimeInMatch: " + this.TotalTimeInMatch);
        sb.Append(" Laps: " + this.Laps);
        sb.Append(" VehicleImage " + VehicleImage);
        sb.Append(" LooseLootAwarded " + this.LooseLootDropsAwarded);
        sb.Append(" CoinValue " + this.CoinValue);
        // List entries are appended through their own ToString with no separator; bounties add
        // text such as "PlayerId [7][50];".
        for (int i = 0; i < Achievements.Count; ++i)
        {
            AchievementType a = Achievements[i];
            sb.Append(a.ToString());
        }

        for (int i = 0; i < Bounties.Count; ++i)
        {
            BountyData b = Bounties[i];
            sb.Append(b.ToString());
        }

        for (int i = 0; i < Medals.Count; ++i)
        {
            MedalData m = Medals[i];
            sb.Append(m.ToString());
        }

        for (int i = 0; i < Stars.Count; ++i)
        {
            CommanderStarData m = Stars[i];
            sb.Append(m.ToString());
        }

        return sb.ToString();
    }

    /// <summary>
    /// With StarPoints 5, medal points 20 and bounty points 10, this returns 35. Kills, Points and
    /// CoinValue are not included.
    /// </summary>
    public uint GetPointsEarned()
    {
        uint result = 0;
        result += this.StarPoints;
        result += GetMedalPointsEarned();
        result += GetBountyPointsEarned();
        return result;
    }

    public uint GetBountyPointsEarned()
    {
        uint result = 0;
        for (int i = 0; i < Bounties.Count; ++i)
        {
            BountyData b = Bounties[i];
            result += b.Value;
        }
        return result;
    }

    public uint GetMedalPointsEarned()
    {
        uint result = 0;
        for (int i = 0; i < Medals.Count; ++i)
        {
            MedalData m = Medals[i];
            // Each medal adds its type's Reward times its Count, so a reward of 10 earned 3 times
            // adds 30.
            result += m.Type.Reward * m.Count;
        }
        return result;
    }

    /// <summary>
    /// Scalar fields are copied directly. Achievements are rebuilt through the AchievementType copy
    /// constructor, while medals, bounties and stars are rebuilt field by field into new objects.
    /// The source must have all four lists set.
    /// </summary>
    public static GamePlayerResultData Clone(GamePlayerResultData result)
    {
        GamePlayerResultData clonedResult = new GamePlayerResultData();
        clonedResult.PlayerId = result.PlayerId;
        clonedResult.DamageDealt = result.DamageDealt;
        clonedResult.DamageReceived = result.DamageReceived;
        clonedResult.Deaths = result.Deaths;
        clonedResult.Kills = result.Kills;
        clonedResult.Points = result.Points;
        clonedResult.StarPoints = result.StarPoints;
        clonedResult.Rank = result.Rank;
        clonedResult.TeamRank = result.TeamRank;
        clonedResult.TotalTimeInMatch = result.TotalTimeInMatch;
        clonedResult.Laps = result.Laps;
        clonedResult.VehicleImage = result.VehicleImage;
        clonedResult.LooseLootDropsAwarded = result.LooseLootDropsAwarded;
        clonedResult.CoinValue = result.CoinValue;

        clonedResult.Achievements = new List<AchievementType>();
        for (int i = 0; i < result.Achievements.Count; ++i)
        {
            AchievementType a = result.Achievements[i];
            AchievementType newA = new AchievementType(a);
            clonedResult.Achievements.Add(newA);
        }

        clonedResult.Medals = new List<MedalData>();
        for (int i = 0; i < result.Medals.Count; ++i)
        {
            MedalData m = result.Medals[i];
            MedalData newM = new MedalData();
            newM.Type = m.Type;
            newM.Count = m.Count;
            clonedResult.Medals.Add(newM);
        }

        clonedResult.Bounties = new List<BountyData>();
        for (int i = 0; i < result.Bounties.Count; ++i)
        {
            BountyData b = result.Bounties[i];
            BountyData newB = new BountyData();
            newB.PlayerId = b.PlayerId;
            newB.Value = b.Value;
            clonedResult.Bounties.Add(newB);
        }

        clonedResult.Stars = new List<CommanderStarData>();
        for (int i = 0; i < result.Stars.Count; ++i)
        {
            CommanderStarData m = result.Stars[i];
            CommanderStarData newM = new CommanderStarData();
            newM.CommanderId = m.CommanderId;
            newM.StarType = m.StarType;
            clonedResult.Stars.Add(newM);
        }

        return clonedResult;
    }
}
