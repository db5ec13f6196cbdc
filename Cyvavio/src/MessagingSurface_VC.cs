using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Cyvavio.DriveEngine;
using Cyvavio.MatchService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class MessagingSurface_VC : Cyvavio.Core.UI.Navigation.ViewController 
{
	[SerializeField]
	private GameObject _ContentContainer;
	
	[SerializeField]
	private OverdriveButton _DismissButton;
	
	[SerializeField]
	private OverdriveText _TimerText;
	
	private GameTip _CurrentGameTip;
	
	protected override void WillTransitionIn()
	{
		base.WillTransitionIn ();
		
		InitializeView();
	}
	
	protected override void DidTransitionIn()
	{
		base.DidTransitionIn ();
		
		ShowGameTip();
	}
	
	public void InitializeView()
	{
		DAS.Debug("MessagingSurface_VC", "Initializing View");
		
		_DismissButton.onClick.AddListener(OnDismissButtonPressed);
		_DismissButton.gameObject.SetActive(false);
		// Started by name, so it is a string-named coroutine that StopCoroutine can stop with the
		// same name.
		StartCoroutine("DelayButtonAvalibility", GameTipsJSONData.CurrentData.DismissDelay);
	}
	
	private void ShowGameTip()
	{
		// use a mission tip (if applicable)
		if (GameTipsJSONData.CurrentData.HasMissionSpecificTip() && Context.Lobby.IsTournamentGame)
		{
			_CurrentGameTip = GameTipsJSONData.CurrentData.GetCurrentMissionTip();
		}
		// or find a regular random one
		else
		{
			_CurrentGameTip = GameTipsJSONData.CurrentData.GetAlternateTip();
		}
		
		// The prefab name comes straight from the tips config, under the uiprefabs folder.
		GameObject tipPrefab = ResourceCache.sInstance.LoadAsset<GameObject>("uiprefabs/" + _CurrentGameTip.PrefabName);
	
		GameObject instance = GameObject.Instantiate(tipPrefab) as GameObject;
		instance.transform.SetParent( _ContentContainer.transform );
		// SetParent keeps world scale by default, so the scale is reset to one to match the
		// container.
		instance.transform.localScale = Vector3.one;
		
		// reposition to fit parent container, noting that the GameTip PRefab RectTransform should be anchored 
		// to stretch and center, so it fills the parent container.  This all needs to be set in the editor.
		RectTransform tipRectTransform = instance.GetComponent<RectTransform>();
		
		// set anchor min/max to 0->1 in each direction
		tipRectTransform.anchorMin = new Vector2(0.0f, 0.0f);
		// Stretches the tip over the whole container; the zero offsets below remove any margin.
		tipRectTransform.anchorMax = new Vector2(1.0f, 1.0f);
		
		// set right/left and top/bottom to 0 each
		tipRectTransform.offsetMin = new Vector2(0.0f, 0.0f);
		tipRectTransform.offsetMax = new Vector2(0.0f, 0.0f);
	}
	
	IEnumerator DelayButtonAvalibility( float time )
	{
		// Counts down in whole seconds; a fractional delay such as 2.5 shows 1.5 and 0.5, then one
		// extra wait passes after the time goes negative.
		while (time > 0)
		{
        	yield return new WaitForSeconds(1);
			time--;
			_TimerText.text = time.ToString() + " " + Localization.Get("gamepad.seconds");	
		}
		
		_DismissButton.gameObject.SetActive(true);
	}
	
	private void OnDismissButtonPressed()
	{		
		PerformSegueWithIdentifier("Results_Push");
	}
}
