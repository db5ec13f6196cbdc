/*
 * Simulates holding a button down: on Start it sends a synthetic pointer-down to the GameObject of
 * _Button, and three seconds later a pointer-up. Its own pointer handlers only log events aimed at
 * this component's object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SimButtonHold : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
  [SerializeField]
  private Button _Button;

  private void Start() {
    PointerEventData eventData = new PointerEventData(EventSystem.current);
    ExecuteEvents.Execute(_Button.gameObject, eventData, ExecuteEvents.pointerDownHandler);
    // Invoke finds the method by its name, so renaming DelayedRelease stops the release.
    Invoke("DelayedRelease", 3f);
  }

  private void DelayedRelease() {
    PointerEventData eventData = new PointerEventData(EventSystem.current);
    ExecuteEvents.Execute(_Button.gameObject, eventData, ExecuteEvents.pointerUpHandler);
  }

  public void OnPointerClick(PointerEventData eventData) {
    Debug.Log("OnPointerClick");
  }

  public void OnPointerDown(PointerEventData eventData) {
    Debug.Log("OnPointerDown");
  }

  public void OnPointerUp(PointerEventData eventData) {
    Debug.Log("OnPointerUp");
  }
}
