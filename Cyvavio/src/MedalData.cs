using System;

/// <summary>
/// One medal type awarded in the results, with how many times it was earned (its XP is
/// Type.Reward * Count).
/// </summary>
public class MedalData
{
    public MedalType Type;
    public uint Count;

    public MedalData()
    {

    }

    public override string ToString()
    {
        string s;
        s = "Medal [" + (Type != null ? Type.Name : "") + "][" + Count + "];";
        return s;
    }
}
