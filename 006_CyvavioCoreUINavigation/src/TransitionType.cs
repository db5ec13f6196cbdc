namespace Cyvavio.Core.UI.Navigation {
	/// <summary>
	/// None is 0, so an unset TransitionType field means no transition.
	/// </summary>
	public enum TransitionType {
		None,
		Default, // Default is set per INavigable
		Slide,
		Fade,
		// Added for the play area (sb_MultiOrSolo / sb_WaitOrSetup segues); played as the default transition.
		OverdriveFlipDepthLeftRight
	}
}
