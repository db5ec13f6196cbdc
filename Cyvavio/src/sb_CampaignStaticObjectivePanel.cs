/*
 * Shows one campaign mission's three star objectives: which stars are earned, the commander's name
 * and, for the selected objective, its localized description and a row of icons built from that
 * directed task's modifiers. Initialize gathers the per-star serialized fields into parallel
 * arrays and must run before SetMission or any button click, because both index those arrays.
 * SetMission stores the mission, resets and marks the star sprites, wires the about button and
 * selects the first uncompleted objective. Select moves the highlighted background, and LoadIcons
 * then rebuilds the icon container from scratch.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class sb_CampaignStaticObjectivePanel : Cyvavio.Core.UI.Navigation.View {

	[SerializeField] private OverdriveButton _StarObjectiveButton1;
	[SerializeField] private GameObject _StarObjectiveBG1;
	[SerializeField] private OverdriveImage _StarObjectiveStarIcon1;

	[SerializeField] private OverdriveButton _StarObjectiveButton2;
	[SerializeField] private GameObject _StarObjectiveBG2;
	[SerializeField] private OverdriveImage _StarObjectiveStarIcon2;

	[SerializeField] private OverdriveButton _StarObjectiveButton3;
	[SerializeField] private GameObject _StarObjectiveBG3;
	[SerializeField] private OverdriveImage _StarObjectiveStarIcon3;


	[SerializeField] private Transform _IconContainer;
	[SerializeField] private GameObject _IconPrefab_Weapon;
	[SerializeField] private GameObject _IconPrefab_Vehicle;
	[SerializeField] private GameObject _IconPrefab_Track;
	[SerializeField] private GameObject _IconPrefab_Win;
	[SerializeField] private GameObject _IconPrefab_UnderXSeconds;
	[SerializeField] private GameObject _IconPrefab_WeaponType;

	[SerializeField] private OverdriveText _CommanderText;
	[SerializeField] private OverdriveText _DescriptionText;

	/// <summary>
	/// _Buttons, _Backgrounds and _StarImages are parallel arrays: index i, from 0 to 2, is star
	/// objective i + 1.
	/// </summary>
	private OverdriveButton[] _Buttons;
	[SerializeField] private OverdriveButton _AboutButton;
	private GameObject[] _Backgrounds;
	private OverdriveImage[] _StarImages;
	/// <summary>
	/// Index of the highlighted background; Select hides this one before showing the new one.
	/// </summary>
	private int _CurrentSelected = 0;
	private CampaignMission _Mission;

	private const string RESOURCE_KEY_SMALL_STAR = "Icons/ui_icon_star_earned_small";
	private const string RESOURCE_KEY_SMALL_STAR_UNEARNED = "Icons/ui_icon_star_unearned_small";

	private void InitializeSerializedFields()
	{
		// All backgrounds start hidden; Select later shows only the chosen one.
		_Backgrounds = new GameObject[]{ _StarObjectiveBG1, _StarObjectiveBG2, _StarObjectiveBG3 };
		_StarImages = new OverdriveImage[]{ _StarObjectiveStarIcon1, _StarObjectiveStarIcon2, _StarObjectiveStarIcon3 };
		_Buttons = new OverdriveButton[]{ _StarObjectiveButton1, _StarObjectiveButton2, _StarObjectiveButton3 };

		for( int i = 0; i < _Backgrounds.Length; i++ )
		{
			_Backgrounds[i].SetActive(false);
		}
	}
	public void Initialize()
	{
		// Any actions I want to take when this View is initialized
		InitializeSerializedFields();
		WillTransitionIn();
	}

	protected override void WillTransitionIn()
	{
		base.WillTransitionIn();
		_CurrentSelected = 0;
		// The loop is fixed at 3 to match the three buttons; copying i into selected gives each
		// closure its own index, so button 2 calls Select(1).
		for( int i = 0; i < 3; i++)
		{
			int selected = i;
			_Buttons[selected].onClick.AddListener( () => { Select (selected); } );
		}
	}

	public void SetMission(CampaignMission mission)
	{
		_Mission = mission;

		for( int i = 0; i < 3; i++ )
		{
			// All three sprites are reset to unearned first, so a mission with fewer completed
			// stars than the previous one shows no leftover earned stars.
			_StarImages[i].SetSpriteFromKey(RESOURCE_KEY_SMALL_STAR_UNEARNED);
		}


		int[] starIndices = _Mission.StarIndicesCompleted;

		for( int i = 0; i < starIndices.Length; i++ )
		{
			// Each completed index must lie in 0 to 2; for example, indices {0, 2} mark the first
			// and third stars as earned.
			_StarImages[ starIndices[i] ].SetSpriteFromKey(RESOURCE_KEY_SMALL_STAR);
		}

		_CommanderText.text = CommanderType.GetCommanderType( _Mission.CommanderId ).Name;

		// Listeners are cleared first so repeated SetMission calls leave a single handler, which
		// opens the detail view for the latest mission.
		_AboutButton.onClick.RemoveAllListeners();
		_AboutButton.onClick.AddListener ( () =>
		{
			sb_MissionDetail_View modal = GameManager.NavigationController.ForegroundView.AddSubview("missiondetail") as sb_MissionDetail_View;
			modal.Initialize( mission.CommanderId );
		});

		// FirstStarIndexUncompleted is used directly as an array index by Select, so it must be 0
		// to 2.
		Select( _Mission.FirstStarIndexUncompleted );
	}

	private void Select(int selected)
	{
		// _CurrentSelected still holds the old index here; passing the same index again hides its
		// background and then shows it.
		_Backgrounds[ _CurrentSelected ].SetActive ( false );
		_Backgrounds[ selected ].SetActive ( true );
		// The directed task is looked up by the mission's task name at the selected index, once
		// for the body text and again for the icon data.
		_DescriptionText.text = Localization.Get( Cyvavio.ApplicationServices.DirectedTaskService.GetDirectedTaskByName(_Mission.DirectedTaskNames[selected]).bodyKey );

		_CurrentSelected = selected;
		LoadIcons(Cyvavio.ApplicationServices.DirectedTaskService.GetDirectedTaskByName( _Mission.DirectedTaskNames[selected] ).eventData);
	}

	private void LoadIcons(DirectedTaskEvent eventData)
	{
		//Destroy everything we gave it...
		for( int i = _IconContainer.childCount - 1; i >= 0; i-- )
		{
			// In Unity, Destroy takes effect at the end of the frame, so the old icons stay
			// children of the container until then.
			Destroy(_IconContainer.GetChild(i).gameObject);
		}

		//If the only task is win - we know we don't have anything else to slot in here
		if(eventData.modifiers.Length == 1)
		{
			//So let's add our win icon and return
			GameObject obj = Instantiate (_IconPrefab_Win);
			obj.transform.SetParent(_IconContainer);
			// localScale is reset after SetParent because reparenting keeps the world scale, which
			// would otherwise rescale the icon under the container.
			obj.transform.localScale = Vector3.one;
		}
		else
		{
			foreach( DirectedTaskEventModifier modifier in eventData.modifiers)
			{
				// An empty key means no icon: AgainstCommander and any type not listed leave it
				// empty and are skipped, and the fallback key stays null.
				string resourceKey = string.Empty;
				string fallbackResourceKey = null;
		
				//Let's set up our resource key - if there is one
				switch(modifier.secondaryType)
				{
				case DirectedTaskSecondaryType.AgainstCommander:
					break;
				case DirectedTaskSecondaryType.UsingItem:
					GameItem item = GameItem.GetItem(modifier.secondaryData);
					resourceKey = Cyvavio.UI.ImageLoaderHelper.GetItemImageResourceKey(item, Cyvavio.UI.ItemImageSize.Medium);
					break;
				case DirectedTaskSecondaryType.WithVehicle:
				case DirectedTaskSecondaryType.AgainstVehicle:
					// secondaryData is narrowed to byte for the vehicle image lookup.
					resourceKey = Cyvavio.Bridge.MetaGameServices.GetVehicleImageResourceKey((byte)modifier.secondaryData, Cyvavio.Bridge.VehicleImageType.Left, Cyvavio.Bridge.VehicleImageSize.Small);
					break;
				case DirectedTaskSecondaryType.OnTrack:
					// The track key is built by appending the number, so secondaryData 3 gives
					// icons/ui_icon_track_03.
					resourceKey = "icons/ui_icon_track_0" + modifier.secondaryData;
					break;
				case DirectedTaskSecondaryType.UnderXSeconds:
					resourceKey = "Sprites/gesture_pressReleaseClock";
					break;
				case DirectedTaskSecondaryType.UsingItemType:
					resourceKey = GameItem.GetImageKeyForAddOnStyle(modifier.secondaryData);
					break;
				}
				
				//And then - if we found a key...
				if(resourceKey != string.Empty)
				{
					//Load our level pip
					GameObject obj = Instantiate ( GetPrefab(modifier.secondaryType) );
					// Every prefab returned by GetPrefab must carry a DirectedTaskIconView,
					// because its Icon is used without a check.
					DirectedTaskIconView directedTaskIconView = obj.GetComponent<DirectedTaskIconView>();
					directedTaskIconView.Icon.SetSpriteFromKey(resourceKey, fallbackResourceKey);
					obj.transform.SetParent(_IconContainer);
					obj.transform.localScale = Vector3.one;
				}
			}
		}
	}

	private GameObject GetPrefab(DirectedTaskSecondaryType secondary)
	{
		switch(secondary)
		{
		case DirectedTaskSecondaryType.UsingItem:
			return _IconPrefab_Weapon;
		case DirectedTaskSecondaryType.WithVehicle:
		case DirectedTaskSecondaryType.AgainstVehicle:
			return _IconPrefab_Vehicle;
		case DirectedTaskSecondaryType.OnTrack:
			return _IconPrefab_Track;
		case DirectedTaskSecondaryType.UnderXSeconds:
			return _IconPrefab_UnderXSeconds;
		case DirectedTaskSecondaryType.UsingItemType:
			return _IconPrefab_WeaponType;
		}

		// Types without a case fall back to the vehicle prefab; AgainstCommander never gets here
		// from LoadIcons, because its key stays empty.
		return _IconPrefab_Vehicle;
	}
}
