using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This MonoBehaviour class scales EventSystem's pixel drag
///  threshold by the ratio of the current screen width to
///  1080px, the asset's target resolution.
/// This class should be attached with EventSystem instance.
/// </summary>
public class EventSystemDragHelper : MonoBehaviour {
  [SerializeField]
  private EventSystem _EventSystem;

  private void Awake() {
    // For example, a 2160 px wide screen doubles the threshold and a 540 px one halves it; the int
    // cast truncates.
    float widthScale = (float)Screen.width / 1080;
    _EventSystem.pixelDragThreshold = (int)(_EventSystem.pixelDragThreshold * widthScale);
  }
}
