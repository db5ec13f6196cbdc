/*
 * Int-backed enum of navigation directions, with Forward as 0 and the default.
 */
namespace Cyvavio.UI
{
	public enum NavigationSegueDirection
	{
		Forward,
		Reverse,
		Exit
	}
}
