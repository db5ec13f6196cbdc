/*
 * Shows the message after a checkout, with its title and text chosen by StoreService.IsApplePay,
 * which the checkout summary sets just before its segue. Return-to-game clears the cart and pops
 * the whole storyboard, while back pops only this view.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Audio;
using Cyvavio.Core.Utilities;

public class sb_StoreOnlineCheckoutConfirmation_ViewController : ViewController
{
  [SerializeField]
  private Cyvavio.UI.OverdriveButton _ReturnToGameButton = null;

  [SerializeField]
  private Cyvavio.UI.OverdriveText  _ConfirmationText = null;

  [SerializeField]
  private Cyvavio.UI.OverdriveText  _ViewTitleText = null;

  [SerializeField]
  private Button _BackButton = null;

  protected override void WillTransitionIn()
  {
    _ReturnToGameButton.onClick.AddListener(OnReturnToGameButtonPressed);
    _BackButton.onClick.AddListener(OnBackButtonPressed);
    // The return-to-game sound plays only in the web-checkout branch.
    if (Cyvavio.ApplicationServices.StoreService.IsApplePay)
    {
      _ConfirmationText.text = Localization.Get("apple.pay.confirmation.message");
      _ViewTitleText.text = Localization.Get("apple.pay.confirmation.title");
    }
    else
    {
      _ConfirmationText.text = Localization.Get("store.webCheckout.confirmation.message");
      _ViewTitleText.text = Localization.Get("store.webCheckout.confirmation.title");
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Apple_Pay_Return_To_Game);
    }
  }

  private void OnReturnToGameButtonPressed()
  {
    // The cart is cleared only on this path; the back button leaves it as it is.
    Cyvavio.ApplicationServices.StoreService.RequestClearCart();
    NavigationController.PopStoryboard();
  }

  private void OnBackButtonPressed()
  {
    NavigationController.Pop();
    GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Back);
  }
}
