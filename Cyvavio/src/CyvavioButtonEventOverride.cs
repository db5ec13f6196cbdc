/*
 * ShouldOverride runs DoOverride and returns true only for the configured event type while the
 * sibling OverdriveButton is interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class CyvavioButtonEventOverride : MonoBehaviour {

  public enum EventTypes : int {
    Tap = 0,
    Press = 1,
    Release = 2,
    Exit = 3
  }

  [SerializeField]
  public EventTypes _EventType;

  public virtual bool ShouldOverride(EventTypes type) {
    // Needs an OverdriveButton on this GameObject, otherwise this line throws.
    if (type == _EventType && GetComponent<Cyvavio.UI.OverdriveButton>().interactable) {
      DoOverride();
      return true;
    }
    return false;
  }

  protected virtual void DoOverride() {
  }

}
