/*
 * Navigation controller that adds control of the shared background image and a confirm-first way
 * to open web pages. The background image is read from the subview registered as background, so
 * these calls need that subview to exist; GameManagerComponent adds it at startup.
 */
using Cyvavio.Core.UI.Navigation;
using UnityEngine;

public class OverdriveNavigationController : NavigationController
{
	public const string BACKGROUND_KEY = "Background/global-background";

	public readonly Color DEFAULT_COLOR = new Color( 1f, 1f, 1f );

	public OverdriveImage BackgroundImage
	{
		get { return ((sb_BackgroundView)BackgroundView.GetSubview( "background" )).BackgroundImage; }
	}

	/// <summary>
	/// Restores both the default sprite and the white tint, whereas SetBackgroundImage and
	/// SetBackgroundTint each change only one of them.
	/// </summary>
	public void ResetBackgroundImage()
	{
		BackgroundImage.SetSpriteFromKey( BACKGROUND_KEY );
		BackgroundImage.color = DEFAULT_COLOR;
	}

	public void SetBackgroundImage( string key )
	{
		BackgroundImage.SetSpriteFromKey( key );
	}

	public void SetBackgroundTint( Color color )
	{
		BackgroundImage.color = color;
	}

	/// <summary>
	/// Asks before leaving the app for a web page; the url opens only on OK.
	/// </summary>
	public void OpenURLWithConfirmation( string url, string message )
	{
		var alert = AlertView.CreateInstance( "general.openUrl.title", message );
		alert.SetButtonOne( "cyvavioButton.ok", () => Application.OpenURL( url ) );
		alert.SetButtonTwo( "cyvavioButton.cancel", null );
		alert.ShowAlertView( gameObject );
	}
}
