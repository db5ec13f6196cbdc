/// <summary>The layouts of the first-run modal (sb_FTUE_Modal.SetFTUEModalState).</summary>
public enum FTUEModalState {
  Empty,
  OneButton,
  TwoButton,
  TwoButtonBanner,
  TwoButtonImage
}
