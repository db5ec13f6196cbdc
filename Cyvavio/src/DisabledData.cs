/// <summary>
/// Plain record of a disabled state: a flag, an opponent id, an item type and a duration.
/// </summary>
public class DisabledData
{
    public bool isDisabled;
    public uint opponentId;
    public uint itemTypeId;
    public float duration;
}
