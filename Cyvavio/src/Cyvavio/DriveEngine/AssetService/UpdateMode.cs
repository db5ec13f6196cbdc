/*
 * Gives the byte-sized request kind; explicit values 0 to 4 keep each meaning fixed.
 */
namespace Cyvavio.DriveEngine.AssetService
{
	public enum UpdateMode : byte 
	{
		Fetch = 0,
		Commit = 1,
		FetchAssets = 2,
		DeleteAssets = 3,
		StopFetching = 4,
	}
}
