/*
 * Success is 0, so an unset ResponseCode reads as Success.
 */
namespace Cyvavio.DriveEngine.AssetService
{
	public enum ResponseCode : byte 
	{
		Success = 0,
		Error = 1,
	}
}
