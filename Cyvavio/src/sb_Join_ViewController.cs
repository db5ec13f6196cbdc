/*
 * Entry screen whose two buttons segue to the host or join screen. The listeners are added each
 * time the view transitions in.
 */
using UnityEngine;
using UnityEngine.UI;

using Cyvavio.Core.UI.Navigation;

public class sb_Join_ViewController : ViewController
{
	[SerializeField]
	Button _HostButton;

	[SerializeField]
	Button _JoinButton;

	protected override void WillTransitionIn()
	{
		_HostButton.onClick.AddListener( () => { NavigationController.Segue( "host" ); } );
		_JoinButton.onClick.AddListener( () => { NavigationController.Segue( "join" ); } );
	}
}
