/*
 * List cell for an available player or commander that drives its avatar alpha, lock sprite, alert
 * icon and connecting spinner. Avatar is a plain property set from outside, so it must be assigned
 * before SetDesaturated or either SetPlayerData overload is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectAvailablePlayerListViewCell : Cyvavio.Core.UI.ListViewCell, Cyvavio.UI.IPlayerListViewCell
{	
	public Button CellButton;
    [SerializeField] private OverdriveImage _LockedSprite;
	[SerializeField] private OverdriveImage _AlertImage;

	public Cyvavio.UI.GamePlayerAvatarCell Avatar { get; set; }
	
	public GameObject _ConnectingSpinner;
	public bool Selected_;

	public void SetDesaturated(bool desaturated)
	{
        if(desaturated)
        {
			// Dimmed cells draw at 20% opacity.
			Avatar.SetAlpha(0.2f);
        }
        else
        {
            Avatar.SetAlpha(1f);
        }
    }
	
	public void SetPlayerData(PlayerData data)
	{
		Avatar.PlayerData = data;
	}

	public void SetPlayerData(CommanderType commType)
	{
		Avatar.CommanderId = commType.CommanderId;
	}
	
	public void SetPlayerLocked(bool locked)
	{
		_LockedSprite.gameObject.SetActive(locked);
	}

	public void SetPlayerAlert(bool visible)
	{
		_AlertImage.gameObject.SetActive(visible);
	}
}
