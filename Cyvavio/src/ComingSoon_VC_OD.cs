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

		// Removes any previous registration first so re-enabling keeps a single handler.
		_BackButton.onClick.RemoveListener(OnBackButtonClicked);
		_BackButton.onClick.AddListener(OnBackButtonClicked);
	}

	private void OnBackButtonClicked() {
		DismissViewController();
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
