/*
 * Lets a UI element be dragged and dropped onto a container element with the same DropTag.
 * Elements with IsContainer set ignore pointer input and only act as targets. Pointer down stores
 * the grab offset and moves the element under the enclosing ViewController, and drag follows the
 * pointer in canvas units. Pointer up picks a target and starts a slide that reparents the element
 * and clears _Relocating, which blocks new drags until then.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Linq;

namespace Cyvavio.Core.UI {
  public class DragAndDrop : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler {
    public bool IsContainer = false;
    [SerializeField]
    public string DropTag;

    private Vector2 _OldRectOffset;
    private Vector2 _OldPos;
    private bool _Dropped;
    private Vector2 _DroppedPos;
    private Transform _OldParent = null;
    private Vector2 _CanvasResolution;
    private bool _Relocating = false;

    void Start() {
      _CanvasResolution = GetComponentInParent<CanvasScaler>().referenceResolution;
    }

    public void OnPointerDown(PointerEventData eventData) {
      if (_Relocating || IsContainer) {
        return;
      }

      Vector2 currentPos = WorldToCanvas(eventData.position);
      // The grab offset keeps the element from jumping its pivot to the pointer.
      _OldRectOffset = currentPos - (transform as RectTransform).anchoredPosition;
      _OldPos = (transform as RectTransform).anchoredPosition;
      _Dropped = false;
      _OldParent = transform.parent;
      transform.SetParent(GetComponentInParent<Core.UI.Navigation.ViewController>().transform);
    }

    public void OnDrag(PointerEventData eventData) {
      if (_Relocating || IsContainer) {
        return;
      }

      Vector2 currentPos = WorldToCanvas(eventData.position);
      Vector2 newPos = currentPos - _OldRectOffset;
      (transform as RectTransform).anchoredPosition = newPos;
    }

    public void OnPointerUp(PointerEventData eventData) {
      if (IsContainer) {
        return;
      }

      _Relocating = true;

      List<RaycastResult> raycastResults = new List<RaycastResult>();
      EventSystem.current.RaycastAll(eventData, raycastResults);

      // The first raycast hit that is a container with an equal DropTag wins; with none, the
      // element slides back to its old position and old parent.
      DragAndDrop container =
        raycastResults.Select(r => r.gameObject.GetComponent<DragAndDrop>()).FirstOrDefault(d =>
          d != null && d.IsContainer && (d.DropTag == DropTag)
        );

      if (container != null) {
        _Dropped = true;
        _DroppedPos = (container.transform as RectTransform).anchoredPosition;
        _OldParent = container.transform;
      }

      if (_Dropped)
        StartCoroutine(SlideCoroutine(_DroppedPos));
      else
        StartCoroutine(SlideCoroutine(_OldPos));
    }

    private Vector2 WorldToCanvas(Vector2 worldPos) {
      Vector2 cameraResolution = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);

      // Screen pixels are divided by the ratio of camera size to the canvas reference resolution;
      // a 2160x1080 camera over a 1080x540 reference gives scale 2, so pointer (1000, 500) maps to
      // (500, 250).
      float resolutionScaleX = cameraResolution.x / _CanvasResolution.x;
      float resolutionScaleY = cameraResolution.y / _CanvasResolution.y;

      return new Vector2(worldPos.x / resolutionScaleX, worldPos.y / resolutionScaleY);
    }

    private IEnumerator SlideCoroutine(Vector2 dest) {
      // Each frame closes a third of the remaining gap, so a 100-unit gap takes 18 frames to fall
      // within 0.1.
      while (Vector2.Distance((transform as RectTransform).anchoredPosition, dest) > 0.1f) {
        (transform as RectTransform).anchoredPosition = Vector2.Lerp((transform as RectTransform).anchoredPosition, dest, 0.33f);
        yield return new WaitForEndOfFrame();
      }

      transform.SetParent(_OldParent);
      _Relocating = false;

      yield return null;
    }
  }
}
