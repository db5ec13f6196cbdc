/// <summary>
/// What an sb_FTUE_Modal shows: its layout (State), the localization keys or texts of its title and
/// description, the labels of its buttons, and whether it offers a close button.
/// </summary>
public class FTUEModalData {
  public FTUEModalState State;
  public string Title;
  public string Description;
  public string ButtonOneText;
  public string ButtonTwoText;
  public bool ShowCloseButton;
}
