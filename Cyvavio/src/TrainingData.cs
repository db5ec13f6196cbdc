/// <summary>One training entry of the training list (read from the training JSON).</summary>
public class TrainingData {
  public enum TrainingType {
    Game,
    UI,
    Link
  }

  public string Name;
  public string Title;
  public string ImageKey;
  public uint Opponent;
  public uint GameDefId;
  public uint GameLimit;
  public bool Enabled;
  public TrainingType Type;
}
