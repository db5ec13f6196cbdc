/// <summary>Why GameConfig refused to configure a lobby.</summary>
public enum GameConfigFailureReason {
  None,
  TimeTrialTooBig,
  TakeOverLobbyTooBig
}
