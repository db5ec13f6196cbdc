/// <summary>
/// Plain data for one cutscene line: its order, both speaker ids, text, voice event and speaking
/// side.
/// </summary>
public class CutsceneLine {

  public enum SpeakerSourceDirection {
    LEFT,
    RIGHT
  }

  public uint displayOrder;
  public string leftSpeakerId;
  public string rightSpeakerId;
  public string text;
  public string voEventId;
  public SpeakerSourceDirection speakerSource;
}
