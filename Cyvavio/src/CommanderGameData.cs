/// <summary>
/// Holds one commander star type, set by the constructor, and prints it as a bracketed string for
/// debug output.
/// </summary>
public class CommanderGameData {
    public ECommanderStarType StarType;

    public CommanderGameData(ECommanderStarType starType) {
        StarType = starType;
    }

    public override string ToString() {
        return string.Format("[CommanderGameData: starType={0} ]", StarType.ToString());
    }
}
