using System.Collections.Generic;

/// <summary>
///     Team that a unit belongs to. Corresponds to a CubeSlot on the light cube.
/// </summary>
public class Team
{
    public static readonly int TeamIdInvalid = -1;

    private static Dictionary<int, Team> TeamDict;

    public Team(int id, string name)
    {
        TeamId = id;
        Name = name;
    }

    public int TeamId { get; private set; }

    public string Name { get; private set; }

    public override string ToString()
    {
        var s = "Team [" + TeamId;
        s += "][" + Name;
        s += "];";

        return s;
    }

    public static Dictionary<int, Team> GetTeams()
    {
        // The dictionary is built on the first call and the same instance is returned afterwards,
        // so a caller that edits it changes it for every later caller.
        if (TeamDict != null)
        {
            return TeamDict;
        }

        TeamDict = new Dictionary<int, Team>();
        // The invalid team goes in with the others so that GetTeam always has a fallback entry for
        // an unknown id.
        Team t = new Team(TeamIdInvalid, "X");
        TeamDict.Add(t.TeamId, t);
        t = new Team(0, "A");
        TeamDict.Add(t.TeamId, t);
        t = new Team(1, "B");
        TeamDict.Add(t.TeamId, t);
        t = new Team(2, "C");
        TeamDict.Add(t.TeamId, t);
        t = new Team(3, "D");
        TeamDict.Add(t.TeamId, t);

        return TeamDict;
    }

    // gets team or invalid team if team not found
    public static Team GetTeam(int teamId)
    {
        var dict = GetTeams();
        // An unknown id returns the team with id -1, never null.
        return (dict.ContainsKey(teamId) ? dict[teamId] : dict[TeamIdInvalid]);
    }
}
