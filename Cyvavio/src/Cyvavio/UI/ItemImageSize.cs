/*
 * Int-backed enum of item image sizes, with Large as 0 and the default.
 */
namespace Cyvavio.UI 
{
	public enum ItemImageSize
	{
		Large,
		Medium
	}
}
