namespace Cyvavio.Core.UI.Navigation {
	/// <summary>
	/// Declaration order sets values Low=0, Medium=1, High=2; Solo's "lower priority" comparison
	/// depends on this order.
	/// </summary>
	public enum ModalPriority {
		// Slight Error messages, Web Browser
		Low,

		// Small panel navigation, i.e Inventory Setup
		Medium,

		// Huge panel navigation, typically dimming out the background elements
		High
	}
}
