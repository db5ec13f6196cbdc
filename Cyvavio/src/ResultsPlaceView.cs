/*
 * Shows the local player's final place: the wreath and winner text for first place, the other
 * wreath for any other place, plus the ordinal place and result string.
 */
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using UnityEngine;
using Cyvavio.Core.Utilities;

public class ResultsPlaceView : View
{
	[SerializeField]
	private OverdriveText _WinnerText;
    	[SerializeField]
    	public OverdriveText _PlaceText;
    	[SerializeField]
    	public OverdriveText _PointsText;	
    	[SerializeField]
	public GameObject _WinnerWreath;
	[SerializeField]
	public GameObject _AltWreath;

    	public void OnViewLoaded(uint rank, GameType type, GamePlayerData player)
   	{
		_WinnerWreath.SetActive(rank == 0);
		_AltWreath.SetActive(!(rank == 0));
		_WinnerText.gameObject.SetActive(rank == 0);
		// rank is zero-based, so rank 0 is passed on as ordinal 1.
		_PlaceText.text = string.Format("{0} {1}", TextHelper.OrdinalString(rank + 1, true), Localization.Get("gamepad.scoreCircle.place"));
		_PointsText.text = TextHelper.GameResultString(type, player);
    	}
}
