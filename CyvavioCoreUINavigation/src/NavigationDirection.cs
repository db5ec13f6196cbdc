/*
 * Gives two directions for a navigation step, Forward and Backward, with no other values.
 */
namespace Cyvavio.Core.UI.Navigation {
	public enum NavigationDirection {
		Forward,
		Backward
	}
}
