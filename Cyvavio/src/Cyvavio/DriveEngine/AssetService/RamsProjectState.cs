/*
 * Tracks a project's registration stage, from Unregistered (0, the default) through Committed.
 */
namespace Cyvavio.DriveEngine.AssetService
{
	public enum RamsProjectState : byte 
	{
		Unregistered = 0,
		Registered = 1,
		Committed = 2,
	}
}
