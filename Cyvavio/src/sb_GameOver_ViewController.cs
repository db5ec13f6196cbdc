/*
 * Shows which game mode just ended, read from ResultData.LastGameResults, which must be set before
 * the view appears. After a delay it moves on to the results screen.
 */
using System.Collections;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class sb_GameOver_ViewController : ViewController {
  private const float TIMER_INTERVAL = 0.5f;

  [SerializeField]
  private OverdriveText _GameModeText;
  [SerializeField]
  private float _TransitionDelay = 2.5f;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    _GameModeText.text = string.Format(Localization.Get("gameover.gameModeOver"), 
      Localization.Get(GameType.GetGameType(ResultData.LastGameResults.GameDefinitionId).Name).ToUpper());
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();

    StartCoroutine(BeginSegueTimer(_TransitionDelay));
  }

  private IEnumerator BeginSegueTimer(float time) {
    // Waits in 0.5 s steps, so the delay rounds up to a multiple of 0.5. A delay of 2.5 gives five
    // waits; 0.7 gives two waits, or 1 s.
    while (time > 0) {
      yield return new WaitForSeconds(TIMER_INTERVAL);
      time -= TIMER_INTERVAL;
    }

    NavigationController.Segue("results");
  }

}
