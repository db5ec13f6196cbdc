using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cyvavio.DriveEngine;

#if UNITY_EDITOR
using UnityEngine.Experimental.EventSystems;
#endif

/// <summary>
/// Button which controls the truck's current throttle amount.
/// </summary>
public class TruckThrottleButton_Dev : Cyvavio.BaseBehaviour, IPointerDownHandler, IPointerUpHandler
{
  [SerializeField] private Button _truckButton;

  private bool _isEnabled;
  public bool IsEnabled
  {
    get
    {
      return _isEnabled;
    }
    set
    {
      _isEnabled = value;
      _truckButton.interactable = value;
    }
  }

  public void OnPointerDown(PointerEventData eventData)
  {
    if (_isEnabled)
    {
      Cyvavio.ApplicationServices.GameService.SendTruckThrottleChange(Context.Lobby.LocalPlayer.GamePlayerId, true);
    }      
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    if (_isEnabled)
    {
      Cyvavio.ApplicationServices.GameService.SendTruckThrottleChange(Context.Lobby.LocalPlayer.GamePlayerId, false);
    }
  }
}
