namespace Cyvavio.Core.UI.Navigation {
	/// <summary>
	/// Internal; In is 0, so an unset value means In.
	/// </summary>
	internal enum TransitionDirection {
		In, // Fade in / Open
		Out,   // Fade out / Close
	}
}
