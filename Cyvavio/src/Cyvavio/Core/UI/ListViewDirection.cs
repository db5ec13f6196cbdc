namespace Cyvavio.Core.UI
{
	/// <summary>
	/// Scroll direction of a list view.
	/// </summary>
	public enum ListViewDirection : int
	{
		/// <summary>
		/// Horizontal is zero and is the default direction.
		/// </summary>
		Horizontal = 0,
		Vertical = 1,
	}
}
