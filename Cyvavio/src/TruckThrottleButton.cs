/*
 * Sends throttle on and off for the local player's truck to GameService on pointer down and up,
 * while enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using static Cyvavio.ApplicationServices;
using Cyvavio;

public class TruckThrottleButton : Cyvavio.BaseBehaviour {
  [SerializeField]
  private OverdriveButton _TruckButton;

  private bool _isEnabled;

  public OverdriveButton ThrottleButton
  {
    get { return _TruckButton; }
  }

  public bool IsEnabled
  {
    get { return _isEnabled; }
    set{
      _isEnabled = value;
      // Keeps the button's interactable state in step with the flag.
      _TruckButton.interactable = value;
    }
  }
    
  protected override void OnLoad(){
    base.OnLoad();

    // Only the field is set here; the button's interactable state is left as it is.
    _isEnabled = true;
  }

  public void OnPointerDown(PointerEventData eventData)
  {
    if(_isEnabled)
    {
      ApplicationServices.GameService.SendTruckThrottleChange(Context.Lobby.LocalPlayer.GamePlayerId, true);
    }
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    if(_isEnabled)
    {
      ApplicationServices.GameService.SendTruckThrottleChange(Context.Lobby.LocalPlayer.GamePlayerId, false);
    }
  }
}
