/*
 * Steps a rewind forward through native DriveEngine calls while a UI button is held. A press steps
 * once right away. After about half a second held, FixedUpdate steps on every physics tick until
 * the pointer is released or leaves.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RewindNextFrame : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {

  private bool buttonPressed = false;
  private float buttonPressedTimer = 0f;

  private Button parentButton;

  [DllImport("DriveEngine")]
  private static extern void UnityWorldVizRewindToNext();

  [DllImport("DriveEngine")]
  private static extern bool UnityWorldVizRewindCanGoToNext();

  /// <summary>
  /// Logs an error when no Button is found, but the pointer handlers still run.
  /// </summary>
  void Start() {
    parentButton = GetComponentInParent<Button>();
    if (parentButton == null) {
      DAS.Error("WorldVizRewindNext.BadParent", "This script can only be assigned to buttons");
    }
  }

  /// <summary>
  /// Steps only when the native side reports that a next frame exists.
  /// </summary>
  private void RewindToNext() {
    if (UnityWorldVizRewindCanGoToNext()) {
      UnityWorldVizRewindToNext();
    }
  }

  public void OnPointerDown(PointerEventData eventData) {
    buttonPressed = true;
    buttonPressedTimer = 0f;
    RewindToNext();
  }

  public void OnPointerUp(PointerEventData eventData) {
    buttonPressed = false;
    buttonPressedTimer = 0f;
  }

  public void OnPointerExit(PointerEventData eventData) {
    buttonPressed = false;
    buttonPressedTimer = 0f;
  }

  void Update() {

  }

  /// <summary>
  /// Example: with a fixedDeltaTime of 0.02, about 25 ticks fill the delay, then each tick steps
  /// once, roughly 50 steps a second.
  /// </summary>
  void FixedUpdate() {
    if (buttonPressed) {
      // Hacky solution to send repeated steps
      // Works with OnPointerDown for first update
      if (buttonPressedTimer < 0.5f) {
        buttonPressedTimer += Time.fixedDeltaTime;
      }
      else {
        RewindToNext();
      }
    }
  }
}
