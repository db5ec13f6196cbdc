/*
 * Hides the message at start and waits frame by frame until the localization key exists. It then
 * shows the localized text and raises the canvas alpha by deltaTime each frame, reaching full
 * opacity after about one second.
 */
using UnityEngine;
using Cyvavio.Core.Utilities;

public class UIAudioHelpMessage : MonoBehaviour {
  public UnityEngine.UI.Text TextComponent;

  public void Start() {
    GetComponent<CanvasGroup>().alpha = 0;
    StartCoroutine(Wait());
  }

  public System.Collections.IEnumerator Wait() {
    while (!Localization.HasKey("accounts.unified.audio")) {
      yield return null;
    }

    TextComponent.text = Localization.Get("accounts.unified.audio");

    while (GetComponent<CanvasGroup>().alpha < 1.0f) {
      GetComponent<CanvasGroup>().alpha += Time.deltaTime;
      yield return null;
    }
  }
}
