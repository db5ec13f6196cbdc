namespace Cyvavio.Core.UI
{
	/// <summary>
	/// Alignment of items along a layout axis.
	/// </summary>
	public enum Alignment : int
	{
		/// <summary>
		/// Front is zero, so an unset alignment packs items at the start of the axis.
		/// </summary>
		Front = 0,
		Center = 1,
		Back = 2,
	}
}
