namespace Cyvavio.Core.UI.Navigation {
	/// <summary>
	/// Default is listed first, so an unset ModalPolicy field is Default.
	/// </summary>
	public enum ModalPolicy {
		// Doesn't hide other modals.
		Default,

		// Hides all modals of lower priority.
		Solo,

		// Hides every other modal.
		Final
	}
}
