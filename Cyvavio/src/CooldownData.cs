/// <summary>
/// Per-item cooldown record holding an item id together with its cooldown value and rate.
/// </summary>
public class CooldownData
{
    public uint ItemId;
    public float CooldownValue;
    public float CooldownRate;
};
