/*
 * Scroll view whose drag scrolling can be switched off through ShouldScroll.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NoScrollRect : ScrollRect
{
	public bool ShouldScroll = true;

	public override void OnDrag( PointerEventData eventData )
	{
		if( ShouldScroll )
		{
			base.OnDrag( eventData );
		}
	}
}
