/*
 * Interface for list cells that expose a settable avatar cell.
 */
namespace Cyvavio.UI 
{
	public interface IPlayerListViewCell 
    {
		GamePlayerAvatarCell Avatar { get; set; }
	}
}
