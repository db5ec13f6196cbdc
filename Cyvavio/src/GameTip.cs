using System;

/// <summary>
/// One game tip of the tips data (GameTipsJSONData): its id, the mission it belongs to (empty for
/// the random pool), the prefab the messaging surface shows, its weight and whether it is enabled.
/// </summary>
public class GameTip
{
	public string Name;
	public string MissionId;
	public string PrefabName;
	public int Weight;
	public bool Enabled;

	public override string ToString()
	{
		return "GameTip [" + Name + "][" + MissionId + "][" + PrefabName + "][" + Weight + "][" + Enabled + "]";
	}
}
