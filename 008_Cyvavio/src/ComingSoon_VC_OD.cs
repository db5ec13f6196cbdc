using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class ComingSoon_VC_OD : ViewController {
	[SerializeField]
	Button _BackButton;

	protected override void OnEnable() {
		if (_BackButton == null) {
			// Without an assigned button the first child Button is used; if there is none, the
			// next line throws.
			_BackButton = GetComponentInChildren<Button>();
		}

		// Adds a listener on every enable, so re-enabling stacks duplicate handlers.
		_BackButton.onClick.AddListener(() => DismissViewController());
	}

	
	#region StoryboardSegue
	// ViewWasPushed gets called before DidTransitionIn sets our hierarchy as active so any GameObject.Find calls might fail. Don't do anything weird here.
	void ViewWasPushed() { }
	
	void ViewPop() {
		PerformSegueWithIdentifier("Pop");
	}
	
	void ViewPush() { }
	void ViewPushTarget() { }
	#endregion
}
