/*
 * Shows a directed-task celebration and sets the public DismissTapped flag once the player either
 * claims the coin reward through a coin-claim overlay or taps the dismiss button.
 * CelebrationUnlockModal polls that flag to move on to its next entry.
 */
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class CelebrationDirectedTaskView : View {

  [SerializeField] private DirectedTaskController _Controller;
  [SerializeField] private OverdriveButton _DismissButton;

  public bool DismissTapped;

  /// <summary>
  /// Clears the flag first, so a waiting caller is not released by an earlier tap.
  /// </summary>
  public void Initialize(DirectedTaskContainer container) {
    DismissTapped = false;
    _Controller.PrependBodyText = Localization.Get("goalCompleted.unlocked.celebration") + ":";
    _Controller.Initialize(container);
    // On claim, the task controller is hidden and a coin card for the reward is placed in a
    // faded-in CoinClaimView.
    _Controller.OnClaimPressed += (DirectedTaskContainer taskContainer) => {
      var claimVc = AddSubview("coin_claim_view", Cyvavio.Core.UI.Navigation.Animation.FadeIn) as CoinClaimView;
      _Controller.gameObject.SetActive(false);
      var cardItem = ItemCard_View.GenerateCard((int)container.coinReward, true);
      cardItem.transform.SetParent(claimVc.CoinCardContainer);
      cardItem.transform.localScale = Vector3.one;
      cardItem.transform.localPosition = Vector3.zero;
      claimVc.ClaimOverlayButton.onClick.AddListener(() => {
        // Tapping the overlay sends the claim request, requests the task list again, plays the
        // claim sound, fades the overlay out and releases the waiting caller.
        Cyvavio.ApplicationServices.DirectedTaskService.RequestClaimTask(container.eventId);
        Cyvavio.ApplicationServices.DirectedTaskService.RequestDirectedTasks();
        Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Menu_Directed_Play_Claim_Anim);
        RemoveSubview(claimVc, Cyvavio.Core.UI.Navigation.Animation.FadeOut);
        DismissTapped = true;
      });

    };
    // Existing listeners are cleared first, so repeated Initialize calls leave a single dismiss
    // handler.
    _DismissButton.onClick.RemoveAllListeners();
    _DismissButton.onClick.AddListener(() => {
      DismissTapped = true;
    });
  }

}
