/*
 * Extends the base button so that, after the base handles pointer up, enter and exit, it raises a
 * matching event passing itself. One handler can therefore serve many buttons and tell them apart
 * by MyIndex. FillImage exposes the inspector-assigned image read-only.
 */
using Cyvavio.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class UserFeedbackModalFeedbackButton : OverdriveButton
{
  public event OnPointerEventHandler OnPointerUpEvent;
  public event OnPointerEventHandler OnPointerEnterEvent;
  public event OnPointerEventHandler OnPointerExitEvent;

  /// <summary>
  /// Not set in this class; listeners read it from the button passed in each event.
  /// </summary>
  public int MyIndex { get; set; }

  public OverdriveImage FillImage { get { return _FillImage; } }
  [SerializeField]
  private OverdriveImage _FillImage;

  public override void OnPointerUp(PointerEventData eventData)
  {
    // Base handling runs first, then subscribers are notified only if any are attached.
    base.OnPointerUp(eventData);
    if (OnPointerUpEvent != null)
    {
      OnPointerUpEvent(this);
    }
  }

  public override void OnPointerEnter(PointerEventData eventData)
  {
    base.OnPointerEnter(eventData);
    if (OnPointerEnterEvent != null)
    {
      OnPointerEnterEvent(this);
    }
  }

  public override void OnPointerExit(PointerEventData eventData)
  {
    base.OnPointerExit(eventData);
    if (OnPointerExitEvent != null)
    {
      OnPointerExitEvent(this);
    }
  }

  public delegate void OnPointerEventHandler(UserFeedbackModalFeedbackButton feedbackButton);

}
