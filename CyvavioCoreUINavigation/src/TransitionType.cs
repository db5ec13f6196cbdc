namespace Cyvavio.Core.UI.Navigation {
	/// <summary>
	/// None is 0, so an unset TransitionType field means no transition.
	/// </summary>
	public enum TransitionType {
		None,
		Default, // Default is set per INavigable
		Slide,
		Fade,
		// The flip the multiplayer segues name (sb_MultiOrSolo, sb_WaitOrSetup); played as the default transition.
		OverdriveFlipDepthLeftRight
	}
}
