/*
 * Confirmation screen shown after a store checkout. Each time it transitions in, it fills its
 * title and message from localization keys picked by IsApplePay. Return to game clears the store
 * cart, logs an analytics event named after the controller below this one on the stack, and pops
 * with a fade. Back runs the "Pop" segue and plays the back sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Audio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class StoreOnlineCheckoutConfirmation_ViewController : ViewController
{
  [SerializeField]
  private OverdriveButton _ReturnToGameButton;
  [SerializeField]
  private Button _BackButton;
  /// <summary>
  /// A caller sets this, since it is public and not serialized; it must be set before
  /// WillTransitionIn reads it.
  /// </summary>
  public bool IsApplePay;
  [SerializeField]
  private OverdriveText _ConfirmationText;
  [SerializeField]
  private OverdriveText _ViewTitleText;

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();

    _ReturnToGameButton.onClick.AddListener(OnReturnToGameButtonPressed);
    _BackButton.onClick.AddListener(OnBackButtonPressed);
  }

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    if (IsApplePay)
    {
      _ConfirmationText.text = Localization.Get("apple.pay.confirmation.message");
      _ViewTitleText.text = Localization.Get("apple.pay.confirmation.title");
    }
    else {
      _ConfirmationText.text = Localization.Get("store.webCheckout.confirmation.message");
      _ViewTitleText.text = Localization.Get("store.webCheckout.confirmation.title");
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Apple_Pay_Return_To_Game);
    }
  }

  private void OnReturnToGameButtonPressed()
  {
    // clear cart whats in it soo that we don't show the same webview twice..
    Cyvavio.ApplicationServices.StoreService.RequestClearCart();

    // Pop to the last view controller in the stack before the web view  
    NavigationController navigationController = base.NavigationController;
    // Count minus two is the controller just below the top; with three controllers it is index 1,
    // so the stack needs at least two.
    ViewController lastViewController = navigationController.ViewControllerAtIndex(navigationController.ViewControllerCount() - 2);

    DAS.EventWithFunnelIdAsGroup("app.store.return_to_game", lastViewController.name, null);

    // Pops once with a 0.3 second fade; lastViewController only supplies the event name.
    navigationController.PopViewController(SegueAnimationTransition.AnimationType.Fade, 0.3f, null);
  }

  private void OnBackButtonPressed()
  {
    PerformSegueWithIdentifier("Pop");
    GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Back);
  }
}
