/*
 * View controller that can show and hide a shared overlay in the foreground view and can find the
 * navbar there. WillTransitionIn picks up an overlay that is already present, so ShowOverlay
 * reuses it instead of adding a second one. HideOverlay removes the overlay and clears the cached
 * reference.
 */
using Cyvavio.Core.UI.Navigation;

public class OverdriveViewController : ViewController
{
	OverlayView _OverlayView;
	public bool ShowNavbarBackButton = true;

	protected override void WillTransitionIn()
	{
		base.WillTransitionIn();

		var view = NavigationController.ForegroundView.GetSubview( "overlay" );
		// Unity's object test skips a missing or destroyed subview.
		if( view )
		{
			_OverlayView = view as OverlayView;
		}
	}

	public sb_NavBar Navbar
	{
		get 
		{
			var navbar = NavigationController.ForegroundView.GetSubview( "navbar" );
			if( navbar != null )
			{
				return navbar as sb_NavBar;
			}

			return null;
		}
	}

	public OverlayView OverlayView
	{
		get { return _OverlayView; }
	}

	public OverlayView ShowOverlay( bool persistent )
	{
		if( _OverlayView == null )
		{
			_OverlayView = NavigationController.ForegroundView.AddSubview( "overlay", Animation.FadeIn ) as OverlayView;
		}
		// The persistent flag is set on every call, even when the overlay already existed.
		_OverlayView.IsPersistent = persistent;
		return _OverlayView;
	}

	public void HideOverlay()
	{
		if( _OverlayView != null )
		{
			NavigationController.ForegroundView.RemoveSubview( _OverlayView, Animation.FadeOut );
			_OverlayView = null;
		}
	}

}
