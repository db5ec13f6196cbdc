/*
 * Asks the user to enable notifications and records the answer in PlayerPrefs. Continue stores the
 * acknowledged flag, while Later advances a backoff of 1, 7, 14 and then 365 days and stores the
 * next prompt time. When the stored step equals the last phase, the prompt shows its final text
 * with a never-again button.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using System;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class NotificationPrompt_ViewController : ViewController {
  public static string NEXT_PROMPT = "NotificationsNextPrompt";
  public static string LAST_PROMPT_INCREMENT = "NotificationsLastPromptIncrement";
  public static string ACKNOWLEDGED_PROMPT = "NotificationsAcknowledgedPrompt";

  // the incremental phase of displaying notifications to the user increments by a certain amount of days
  // after the final prompt has been displayed, it will not be displayed ever
  private static int[] INCREMENT_PHASE = { 1, 7, 14 };

  #region SerializeFields

  [SerializeField]
  private Text _TitleText;

  [SerializeField]
  private Text _BodyText;

  [SerializeField]
  private OverdriveButton _LaterButton;

  [SerializeField]
  private OverdriveButton _ContinueButton;

  #endregion

  protected override void OnLoad() {
    base.OnLoad();

    _LaterButton.onClick.AddListener(() => {
      UpdateNextPrompt();
      PopBack();
    });

    _ContinueButton.onClick.AddListener(() => {
      PlayerPrefs.SetInt(ACKNOWLEDGED_PROMPT, 1);
      DAS.Info("NotificationPrompt.Continue", "Acknowledged prompt");
      PopBack();
    });

    // A missing key reads as 0, so the first showing uses the regular text; the final text appears
    // on the fourth showing, after Later was pressed at steps 0, 1 and 7.
    int increment = PlayerPrefs.GetInt(LAST_PROMPT_INCREMENT);
    if (INCREMENT_PHASE[INCREMENT_PHASE.Length - 1] == increment) {
      _TitleText.text = Localization.Get("notificationPrompt.final.title");
      _BodyText.text = Localization.Get("notificationPrompt.final.description");
      _LaterButton.TextLabel = "#cyvavioButton.neverAgain";
    }
    else {
      _TitleText.text = Localization.Get("notificationPrompt.title");
      _BodyText.text = Localization.Get("notificationPrompt.description");
      _LaterButton.TextLabel = "#cyvavioButton.notNow";
    }

    DAS.Event("device.push.prompt", string.Format("{0}", increment));
  }

  private void PopBack() {
    PerformSegueWithIdentifier("Pop");
  }

  private void UpdateNextPrompt() {
    int increment = PlayerPrefs.GetInt(LAST_PROMPT_INCREMENT);
    if (increment == 0) {
      increment = 1;
    }
    else if (increment == 1) {
      increment = 7;
    }
    else if (increment == 7) {
      increment = 14;
    }
    else {
      // past the final phase, so just stop prompting the user from this point forward
      increment = 365;
    }

    DateTime nextPrompt = DateTime.Now.AddDays(increment);
    // PlayerPrefs has no long type, so the DateTime.ToBinary value is saved as a decimal string.
    long nextPromptTimestamp = nextPrompt.ToBinary();

    PlayerPrefs.SetInt(LAST_PROMPT_INCREMENT, increment);
    PlayerPrefs.SetString(NEXT_PROMPT, nextPromptTimestamp.ToString());
    DAS.Info("NotificationPrompt.UpdateNextPrompt", "Next prompt in " + increment + " days, on " + (nextPromptTimestamp.ToString()));
  }
}
