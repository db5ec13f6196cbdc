/*
 * Runs the post-match loot screen, where three cells stand for stars one to three and show the
 * loot boxes that the local profile holds for the lobby's first commander. Tapping an earned box
 * asks the profile service to open it. On entry, LoadLobbyData must run before SetupView, because
 * the profile lookup is keyed by _CommanderId. SetCellsEarnedThisMatch runs after both, since it
 * reads the star count and the rewards that SetupView loads. Each profile update reloads the
 * rewards, and once the requested slot no longer holds a box, its reward becomes a card in that
 * cell. Opened rewards build up in _LootDropAwards, which the continue button sums into the
 * match's reward data before moving on.
 */
using Cyvavio.UI;
using DG.Tweening;
using static Cyvavio.ApplicationServices;
using Cyvavio.Models;
using Cyvavio.DriveEngine ;
using Cyvavio.DriveEngine.ExternalInterface ;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame ;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using Cyvavio.Core.Utilities;
using Cyvavio;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public class LootDrop_ViewController : Cyvavio.Core.UI.Navigation.ViewController {

	[SerializeField]
	private LootDropCell _Cell1 ;
	[SerializeField]
	private LootDropCell _Cell2 ;
	[SerializeField]
	private LootDropCell _Cell3 ;
	[SerializeField]
	private OverdriveText		_BoxTitleText ;
	[SerializeField]
	private Text				_BoxTapText ;
	[SerializeField]
	private Text				_BoxCaptionText ;
	[SerializeField]
	private GameObject			_LootPanel ;
	[SerializeField]
	private Button				_LootButton ;
	[SerializeField]
	private OverdriveImage		_LootImage ;
    [SerializeField]
    private UpgradeCard         _LootUpgradeCard;
	[SerializeField]
	private Text				_LootItemNameText ;
	[SerializeField]
	private Text				_LootDescText ;
	[SerializeField]
	private Text				_LootCaptionText ;
	[SerializeField]
	private OverdriveImage		_LootGlowImage ;
	[SerializeField]
	private OverdriveButton		_ContinueButton ;

    [SerializeField]
    private GameObject          _ItemDetailModalPrefab;

	/// <summary>
	/// Cells map to slots 0..2 of _LootReceived and to star types 1..3; SetCellState reads exactly
	/// this many slots, so the rewards array must have at least three entries.
	/// </summary>
	private const uint NUM_CELLS = 3 ;
	private uint 		_CommanderId ;
	/// <summary>
	/// Number of slots still holding an unopened LootBox, recounted on each profile update; zero is
	/// what brings up the continue button.
	/// </summary>
	private int 		_AvailableLootCount ;
	/// <summary>
	/// Set when an open request is sent and cleared by HandleLootRequest once the requested slot no
	/// longer holds a box; _LootRequestIndex is the slot (0..2) that the request was for.
	/// </summary>
	private bool		_LootRequested = false ;
	private int 		_LootRequestIndex = 0 ;

	/// <summary>
	/// Stars won this match, 0 to 3; LoadLobbyData overwrites it from the lobby result, and
	/// SetCellsEarnedThisMatch marks that many cells counting from the first.
	/// </summary>
	public int _StarsEarnedThisMatch = 0 ;

	const int kLootTypeItem = (int)ELootDropRewardType.Item ;
	const int kLootTypeUpgrade = (int)ELootDropRewardType.Upgrade ;

	Sequence _StarsTransitionSequence ;

	/// <summary>
	/// Per-slot rewards for the current commander, replaced from the profile on every update.
	/// </summary>
	LootReceived[]			_LootReceived ;
	/// <summary>
	/// Rewards opened during this visit, in the order they were shown; SetRewardsData reads them
	/// when continuing.
	/// </summary>
	List<LootReceived>		_LootDropAwards = new List<LootReceived>();

	/// <summary>
	/// Builds a three-slot _LootReceived from static loot drop data instead of the profile. It
	/// stops at the first dictionary entry with exactly three rewards, keeps up to three of that
	/// entry's LootBox rewards with a positive count, and copies each into a LootReceived.
	/// </summary>
	private void CreateFakeLootDrops()
    {
		Dictionary<ushort, LootDrop> lootdropDict = LootDrop.GetLootDropDict();
		int numrewards = (int) NUM_CELLS;
		LootDrop lootDrop = null;
		foreach (KeyValuePair<ushort, LootDrop> kvp in lootdropDict)
        {
			lootDrop = kvp.Value;
			if (lootDrop != null && lootDrop.Rewards.Length == numrewards)
				break;
		}
		var lootDropRewards = new LootDropReward[numrewards];
		LootDropReward reward = null;
		int ctr = 0;
		for (int i = 0; i < lootDrop.Rewards.Length; ++i) {
			if (ctr >= numrewards)
				break;
			
			reward = lootDrop.Rewards[i];
			if (reward.count > 0 && reward.eLootDropRewardType == ELootDropRewardType.LootBox) {
				lootDropRewards[ctr] = reward;
				++ctr;
			}
		}
		var lootReceived = new LootReceived[(int) NUM_CELLS];
		for (int i=0; i < numrewards; ++i)
		{
			var lr = new LootReceived();

			reward = lootDropRewards[i];
			lr.rewardId	= reward.rewardId;
			lr.count = reward.count;
			lr.eLootDropRewardType = reward.eLootDropRewardType ;
			lootReceived[i] = lr ;
			dlog("lr " + i + " " + lr);
		}
		_LootReceived = lootReceived;
		dlog ("_LootReceived: " + _LootReceived.Length );
		// Every slot built here is a LootBox, so all three count as available.
		_AvailableLootCount = _LootReceived.Length;	
	}

	/// <summary>
	/// The body is empty, so each dlog call only builds its string argument and discards it.
	/// </summary>
	private void dlog( string _str ) {
	}

    /// <summary>
    /// Wires each cell to its slot index and runs HandleProfileUpdated once, so the rewards and
    /// cell states are loaded before the star animation starts; listeners are added again on each
    /// call.
    /// </summary>
    void SetupView()
	{
		_LootPanel.SetActive(false);

		// starNum ties each cell to star 1, 2 or 3, the same slot-index-plus-one that
		// RequestLootDrop sends.
		_Cell1.starNum = 1 ;
		_Cell2.starNum = 2 ;
		_Cell3.starNum = 3 ;

		_Cell1.cellButton.onClick.AddListener(delegate { OnBoxClicked(_Cell1, 0); });
		_Cell2.cellButton.onClick.AddListener(delegate { OnBoxClicked(_Cell2, 1); });
		_Cell3.cellButton.onClick.AddListener(delegate { OnBoxClicked(_Cell3, 2); });

		_LootButton.onClick.AddListener( OnLootClicked );
		_ContinueButton.onClick.AddListener(delegate
		{
			// Kill all tweens before we continue to the next panel. It's important to do this, or else lingering tweens would
			// be applied to the rest of the app!
			DOTween.KillAll(true);
			// Runs before either segue, so Match.RewardData already holds this visit's summary
			// when the next screen is pushed.
			SetRewardsData();
	        // The messaging surface is shown only when the feature gate is on and the tip data
	        // asks for it; otherwise control goes straight to results.
	        bool displayMessage = FeatureGate.IsFeatureEnabled( FeatureType.Messaging_Surface ) ;
	        if ( displayMessage && GameTipsJSONData.CurrentData.ShouldShowTipSurface() ) {
	        	PerformSegueWithIdentifier("Messaging_Push");
	        }
	        else {
	        	PerformSegueWithIdentifier("Results_Push");
	    	}
    	});

		HandleProfileUpdated();
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        // Pairs with the unsubscribe in OnDisable, so a disabled view does not react to profile
        // updates.
        ApplicationServices.ProfileService.OnLocalProfileUpdated += HandleProfileUpdated;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ApplicationServices.ProfileService.OnLocalProfileUpdated -= HandleProfileUpdated;
    }

    protected override void WillTransitionIn()
    {
    	// Limits input to a single touch while this screen is up.
    	Input.multiTouchEnabled = false;
    	
        base.WillTransitionIn();

    	dlog("WillTransitionIn called");
        // Hides everything that appears later in the flow; LoadLobbyData shows the title again and
        // ShowContinueButton the continue button.
        _LootPanel.SetActive(false);
		_BoxTitleText.gameObject.SetActive(false);
		_ContinueButton.gameObject.SetActive(false);
        _Cell1.PrepCellForTransitionIn();
        _Cell2.PrepCellForTransitionIn();
        _Cell3.PrepCellForTransitionIn();
    }

    protected override void DidTransitionIn()
    {
    	dlog("DidTransitionIn called");
        base.DidTransitionIn();
        // Order matters: lobby data supplies the commander id that HandleProfileUpdated (called
        // from SetupView) needs, and the cell states below need both the star count and the loaded
        // rewards.
        LoadLobbyData();
		SetupView();

		SetCellsEarnedThisMatch();
		// Builds a single timeline: PrependInterval delays everything the cells add by 1.5s, the
		// 0.25s intervals separate the three star steps, and a 2.0s interval separates them from
		// the star-to-box and collect-button steps that follow.
		_StarsTransitionSequence = DOTween.Sequence();
		_StarsTransitionSequence.PrependInterval(1.5f);
		_Cell1.CellTransitionInStar(_StarsTransitionSequence);
		_StarsTransitionSequence.AppendInterval(0.25f);
		_Cell2.CellTransitionInStar(_StarsTransitionSequence);
		_StarsTransitionSequence.AppendInterval(0.25f);
		_Cell3.CellTransitionInStar(_StarsTransitionSequence);
		_StarsTransitionSequence.AppendInterval(2.0f);
		_Cell1.CellTransitionStarToBox(_StarsTransitionSequence);
		_Cell2.CellTransitionStarToBox(_StarsTransitionSequence);
		_Cell3.CellTransitionStarToBox(_StarsTransitionSequence);
		_Cell1.CellTransitionShowCollectButtons(_StarsTransitionSequence);
		_Cell2.CellTransitionShowCollectButtons(_StarsTransitionSequence);
		_Cell3.CellTransitionShowCollectButtons(_StarsTransitionSequence);
		_StarsTransitionSequence.Play();
    }

    /// <summary>
    /// Counts each Item or Upgrade award as a star and any other award as one point, per entry, not
    /// per amount. Example: awards Item, Coins(50), Upgrade give two image keys, StarsAwarded 2 and
    /// PointsAwarded 1.
    /// </summary>
    void SetRewardsData() {
        ResultsRewardData resultsRewardData = new ResultsRewardData();
        uint numStars = 0;
        uint numCoins = 0;
        
        for (int i = 0; i < _LootDropAwards.Count; i++) {
            if (_LootDropAwards[i].eLootDropRewardType == Cyvavio.DriveEngine.ExternalInterface.MetaGame.ELootDropRewardType.Item) {
                // Item image keys use the medium size, while upgrades use a path built from their
                // effect name.
                resultsRewardData.GarageLootImages.Add(ImageLoaderHelper.GetItemImageResourceKey(GameItem.GetItem(_LootDropAwards[i].rewardId), ItemImageSize.Medium));
                ++numStars;
            } else if (_LootDropAwards[i].eLootDropRewardType == Cyvavio.DriveEngine.ExternalInterface.MetaGame.ELootDropRewardType.Upgrade) {
                resultsRewardData.GarageLootImages.Add("UpgradeImages/ui_icon_" + GameUpgradeGen2.GetUpgrade(_LootDropAwards[i].rewardId).EffectName);
                ++numStars;
            } else {
                ++numCoins;
            }
        }

        resultsRewardData.StarsAwarded = numStars;
        resultsRewardData.PointsAwarded = numCoins;
        // Stored on the shared match config, where the next screen can read it.
        Cyvavio.ApplicationServices.GameConfig.Match.RewardData = resultsRewardData;
    }

	private void RequestLootDrop(int index)
	{
		_LootRequested = true ;
		_LootRequestIndex = index;
		// Slot index 0 becomes star-type value 1, and so on; the commander id is narrowed to
		// ushort, the same key type that HandleProfileUpdated uses for CommanderRewardsDict.
		ApplicationServices.ProfileService.RequestOpenLootDrop( (ushort)_CommanderId, (ECommanderStarType)(index + 1), true ) ;
	}

	private void OnBoxClicked( LootDropCell lootCell, uint index )
	{
		// Do nothing if the cell hasn't finished animating
		if (!lootCell.hasFinishedAnimating)
			return;
		
		// Do nothing if we've previously earned loot at this star
		if (lootCell.hasPreviouslyEarnedLoot)
			return;
		
		GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Boxtap);
		RequestLootDrop((int) index);
		// Removing the listener and disabling the button stop a further tap from sending a second
		// request for this slot.
		lootCell.cellButton.onClick.RemoveAllListeners();
		lootCell.cellButton.enabled = false;
		lootCell.collectButtonImage.gameObject.SetActive(false);
	}

	private void LootShakeComplete()
	{
		// Stops every tween on the loot image's transform, ending its shake.
		_LootImage.transform.DOKill();
	}

	private void OnLootClicked() {

		// When no boxes remain, closing the panel is where the continue button appears.
		if( 0 == _AvailableLootCount )
			ShowContinueButton();

		_LootPanel.SetActive( false );
	}

	/// <summary>
	/// Does nothing when no lobby exists, which leaves _CommanderId and _StarsEarnedThisMatch as
	/// they were; otherwise the first commander player supplies the id and the local player's first
	/// star entry gives the star count.
	/// </summary>
	private void LoadLobbyData() {
		Lobby lobby = Context.Lobby;
		if (lobby.DoesLobbyExist) {
			List<GamePlayerData> commanders = lobby.LobbyData.GetCommanderPlayers();

			_CommanderId = commanders[0].GetCommander().CommanderId ;

            // With no star entries the type stays invalid, and the default case maps it to zero
            // stars.
            ECommanderStarType localPlayerStarType = ECommanderStarType.eCST_Invalid;
            if (lobby.LobbyData.LocalPlayer.Result.Stars.Count > 0) {
                localPlayerStarType = lobby.LobbyData.LocalPlayer.Result.Stars[0].StarType;
            }

            switch (localPlayerStarType) {
                case ECommanderStarType.eCST_1:
                    _StarsEarnedThisMatch = 1;
                    break;
                case ECommanderStarType.eCST_2:
                    _StarsEarnedThisMatch = 2;
                    break;
                case ECommanderStarType.eCST_3:
                    _StarsEarnedThisMatch = 3;
                    break;
                default:
                    _StarsEarnedThisMatch = 0;
                    break;
            }

			_BoxTitleText.gameObject.SetActive(true);
			// A single commander gets the defeated-by-name title; any other count gets the generic
			// win title.
			if( 1 == commanders.Count )
				_BoxTitleText.text = string.Format( Localization.Get("tournamentStarsLootDrop.defeated"), commanders[0].GetCommander().Name );
			else
				_BoxTitleText.text = Localization.Get("tournamentStarsLootDrop.youWin");
		}
	}

	/// <summary>
	/// Returns the string key of the first eligible vehicle and logs a warning when there are
	/// several; an empty array logs an error and yields the literal "None".
	/// </summary>
	private string GetVehicleNameFromEligibleVehicles(byte[] eligibleVehicles)
	{
		if(eligibleVehicles.Length > 0)
		{
			if(eligibleVehicles.Length > 1)
			{
				DAS.Warn("LootDrop_ViewController.GetVehicleNameFromEligibleVehicles", "Multiple (" + eligibleVehicles.Length + ") Eligible Vehicles - using first one!");
			}
			return Cyvavio.Models.Vehicle.GetVehicleStringKey(eligibleVehicles[0]);
		}
		else
		{
			DAS.Error("LootDrop_ViewController.VehicleName", "No Eligible Vehicles!");
		}
		return "None";
	}

	/// <summary>
	/// Anything that is not a GameUpgradeGen2 is cast to GameItem, so any other type throws
	/// InvalidCastException.
	/// </summary>
	private string GetPrizeVehicleName(object basePrize)
	{
		if(basePrize is GameUpgradeGen2)
		{
			GameUpgradeGen2 upg = (GameUpgradeGen2)basePrize;
			return GetVehicleNameFromEligibleVehicles(upg.EligibleVehicles);
		}
		else
		{
			GameItem item = (GameItem)basePrize;
			return GetVehicleNameFromEligibleVehicles(item.EligibleVehicles);
		}
	}

	/// <summary>
	/// Runs once from SetupView and then on every profile update event while the view is enabled.
	/// </summary>
	private void HandleProfileUpdated()
	{
		// we got some response from the loot request, or we loaded the profile normally:
		_LootReceived = ApplicationServices.ProfileService.GetLocalProfile().CommanderRewardsDict[ (ushort) _CommanderId ] ;

		// we just made a loot request and the box has not been opened yet:
		if ( _LootRequested && _LootReceived[ _LootRequestIndex ].eLootDropRewardType == ELootDropRewardType.LootBox )
			return ;

		// Example: slot types LootBox, Item, LootBox give a count of 2.
		_AvailableLootCount = 0;
		for( int n=0; n<_LootReceived.Length; ++n )
		{
			if ( _LootReceived[n].eLootDropRewardType == ELootDropRewardType.LootBox )
				_AvailableLootCount ++ ;
		}
		DAS.Info("LootDrop","HandleProfileUpdated.Available: " + _AvailableLootCount);

		SetCellState();
		// While a request is pending, the continue button is left to HandleLootReceieved2, which
		// checks the same count after the opened reward is shown.
		if (!_LootRequested) {
			if (_AvailableLootCount == 0) {
				ShowContinueButton();
			}
		}
        
		// Runs after SetCellState, so the opened slot is first set up as an earned cell and then
		// has its contents replaced by the card.
		HandleLootRequest();
	}

	public void SetStarsEarnedThisMatch(int _num) {
		_StarsEarnedThisMatch = _num;
	}

	/// <summary>
	/// Resets all three cells to Unearned, then marks the first N as earned, choosing Lootbox or
	/// Plinko from each slot's reward type. Example: 2 stars with slots LootBox, Item, LootBox give
	/// Cell1 Lootbox, Cell2 Plinko and Cell3 Unearned.
	/// </summary>
	void SetCellsEarnedThisMatch() {
		_Cell1.State = LootDropCellState.Unearned;
		_Cell2.State = LootDropCellState.Unearned;
		_Cell3.State = LootDropCellState.Unearned;
		
		if (_StarsEarnedThisMatch == 3) {
			_Cell1.hasEarnedStarThisMatch = true;
			_Cell2.hasEarnedStarThisMatch = true;
			_Cell3.hasEarnedStarThisMatch = true;
			_Cell1.State = _LootReceived[0].eLootDropRewardType == ELootDropRewardType.LootBox ? LootDropCellState.Lootbox : LootDropCellState.Plinko;
			_Cell2.State = _LootReceived[1].eLootDropRewardType == ELootDropRewardType.LootBox ? LootDropCellState.Lootbox : LootDropCellState.Plinko;
			_Cell3.State = _LootReceived[2].eLootDropRewardType == ELootDropRewardType.LootBox ? LootDropCellState.Lootbox : LootDropCellState.Plinko;
		} else if (_StarsEarnedThisMatch == 2) {
			_Cell1.hasEarnedStarThisMatch = true;
			_Cell2.hasEarnedStarThisMatch = true;
			_Cell1.State = _LootReceived[0].eLootDropRewardType == ELootDropRewardType.LootBox ? LootDropCellState.Lootbox : LootDropCellState.Plinko;
			_Cell2.State = _LootReceived[1].eLootDropRewardType == ELootDropRewardType.LootBox ? LootDropCellState.Lootbox : LootDropCellState.Plinko;
		} else if (_StarsEarnedThisMatch == 1) {
			_Cell1.hasEarnedStarThisMatch = true;
			_Cell1.State = _LootReceived[0].eLootDropRewardType == ELootDropRewardType.LootBox ? LootDropCellState.Lootbox : LootDropCellState.Plinko;
		}
	}
	
	/// <summary>
	/// Sets up each of the three cells from its slot: an unopened box gets its crate art and a
	/// collect button, an opened reward is marked as previously earned so OnBoxClicked ignores it,
	/// and an Invalid slot is only logged.
	/// </summary>
	private void SetCellState()
    {
    	dlog("SetCellState");
    	DAS.Debug("LootDrop", string.Format("Setting Cell State for {0} boxes", _AvailableLootCount));
    	
    	LootDropCell[] cells = new LootDropCell[]{ _Cell1, _Cell2, _Cell3};
    	for (int i = 0; i < NUM_CELLS; i++) {
    		if (_LootReceived[i].eLootDropRewardType == ELootDropRewardType.LootBox) {
    			cells[i].SetupCell();
    			cells[i].shouldShowCollectButton = true;
	    		
	    		// The crate sprite is keyed by the loot drop's own image name.
	    		LootDrop loot = LootDrop.GetLootDrop(_LootReceived[i].rewardId);
	    		cells[i].lootBoxImage.SetSpriteFromKey("LootCrateImages/" + loot.ImageName);
	    		
	    		DAS.Info("LootDrop","HandleProfileUpdated.Star" + (i+1) + "Available");
	    	} else if (_LootReceived[i].eLootDropRewardType == ELootDropRewardType.Invalid) {
	    		DAS.Info("LootDrop","HandleProfileUpdated.Star" + (i+1) + "Unavailable");
	    	} else {
	    		cells[i].shouldShowCollectButton = false;
    			cells[i].hasPreviouslyEarnedLoot = true;

    			if (_LootReceived[i].eLootDropRewardType == ELootDropRewardType.Item) {
					var item = GameItem.GetItem(_LootReceived[i].rewardId);
    				cells[i].SetupCell(item);
    			} else if (_LootReceived[i].eLootDropRewardType == ELootDropRewardType.Upgrade) {
					var upg = GameUpgradeGen2.GetUpgrade(_LootReceived[i].rewardId);
					cells[i].SetupCell(upg);
    			} else {
    				// Any other reward type shows the coins image.
    				cells[i].lootBoxImage.SetSpriteFromKey(ImageLoaderHelper.GetItemDetailImageResourceKey("coins.png"));
    			}	    		
	    		DAS.Info("LootDrop","HandleProfileUpdated.Star" + (i+1) + "Awarded");
	    	}
    	}
    }
    
    /// <summary>
    /// Hides both the card and the image, then fills the name, description and vehicle caption for
    /// the reward type. Only a known type sets ItemName, so any other type logs an error and keeps
    /// the panel hidden without recording an award.
    /// </summary>
    private void HandleLootReceieved( LootReceived lootReceived )
	{
		string ImageName = null ;
		string ItemName = null ;
		string ItemDesc = null ;
		string ItemSub = null ;

        _LootUpgradeCard.gameObject.SetActive(false);
	    _LootImage.gameObject.SetActive(false);

	    switch( lootReceived.eLootDropRewardType ) {
		case ELootDropRewardType.Item:
                _LootImage.gameObject.SetActive(true);
                GameItem item = GameItem.GetItem(lootReceived.rewardId);
                ImageName = item.ImageName;
                ItemName = item.ItemName.ToUpper();
                ItemDesc = item.ItemDescription;

                _LootImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(item, ItemImageSize.Medium));
                ItemSub = string.Format(Localization.Get("tournamentStarsLootDrop.usedWithVehicleName"), GetPrizeVehicleName(item).ToUpper());
            break;
		case ELootDropRewardType.Upgrade: 
                _LootUpgradeCard.gameObject.SetActive(true);
                GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(lootReceived.rewardId);
                ItemName = upgrade.Name.ToUpper();
                ItemDesc = upgrade.Description;

                // Passes the first eligible vehicle, so an upgrade needs at least one entry in
                // EligibleVehicles.
                _LootUpgradeCard.SetUpgradeImages(upgrade, upgrade.EligibleVehicles[0], string.Empty);

                ItemSub = string.Format(Localization.Get("tournamentStarsLootDrop.usedWithVehicleName"), GetPrizeVehicleName(upgrade).ToUpper());
            break;
		case ELootDropRewardType.Coins: 
                _LootImage.gameObject.SetActive(true);
                // Example: a count of 50 gives "50 " followed by the localised points label.
                ItemName = string.Format("{0} {1}", lootReceived.count, Localization.Get("general.points")); 
                ImageName = "coins" ; 
                _LootImage.SetSpriteFromKey(ImageLoaderHelper.GetItemDetailImageResourceKey(ImageName));
                ItemDesc = string.Empty;
                ItemSub = string.Empty;
            break ;
		}

		// if we have something to show for this box:
		if ( null != ItemName ) {
			GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Boxopen);
			_LootItemNameText.text = ItemName.ToUpper();
			_LootDescText.text = ItemDesc ;
			_LootCaptionText.text = ItemSub.ToUpper();
			_LootPanel.SetActive( true );
			_LootDropAwards.Add(lootReceived);
		} else {
			//loot drop is empty? there's an else case for this in the states... so just hide the panel:
			DAS.Error("LootDrop", "Requested Loot Failed");
			_LootPanel.SetActive(false);
		}
	}

    /// <summary>
    /// Replaces the requested cell's box with a card for the opened reward, records the award, and
    /// shows the continue button when no boxes remain.
    /// </summary>
    private void HandleLootReceieved2(LootReceived lootReceived)
    {
    	LootDropCell lootCell = null;
    	
    	GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Boxopen);
		// _AvailableLootCount was recounted after the box opened, so zero here means this was the
		// last one.
		if( 0 == _AvailableLootCount )
		{
			ShowContinueButton();
		}
		
		switch (_LootRequestIndex) {
			case 0:
				lootCell = _Cell1;
				break;
			case 1:
				lootCell = _Cell2;
				break;
			case 2:
				lootCell = _Cell3;
				break;
		}

        lootCell.lootContainer.gameObject.SetActive(false);

        bool generateCoinCard = lootReceived.eLootDropRewardType == ELootDropRewardType.Coins;
        ItemCard_View card;
        if (generateCoinCard)
        {
            // Coin cards are built from the reward count; items and upgrades go through an
            // ItemShopItem that carries the reward id and the matching shop type.
            card = ItemCard_View.GenerateCard((int)lootReceived.count, true, true);
        }
        else
        {
            var item = new ItemShopItem();
            item.itemId = lootReceived.rewardId;
            if (lootReceived.eLootDropRewardType == ELootDropRewardType.Item)
            {
                item.itemType = ItemShopType.Item;
            }
            else if (lootReceived.eLootDropRewardType == ELootDropRewardType.Upgrade)
            {
                item.itemType = ItemShopType.Upgrade;
            }

            card = ItemCard_View.GenerateCard(item, true, false);
        }

        // Walks backwards over the cell's children and destroys each one, so the new card becomes
        // the only content; Unity defers the actual destruction to the end of the frame.
        for (int i = lootCell.LootCell.transform.childCount - 1; i >= 0; i--){
            Destroy(lootCell.LootCell.transform.GetChild(i).gameObject);
        }
        _LootDropAwards.Add(lootReceived);
        lootCell.lootBoxImage.gameObject.SetActive(false);
        card.transform.SetParent(lootCell.LootCell.transform);
        // Reset after reparenting, so the card keeps its own size inside the cell.
        card.transform.localScale = Vector3.one;
        // Tapping the card opens its detail modal through OnCardSelected.
        card.OnCardSelected += OnCardSelected;
    }

    /// <summary>
    /// Only a card with an Item opens the detail modal, and that modal's close button dismisses it.
    /// </summary>
    private void OnCardSelected(ItemCard_View view) {

        if (view.Item != null)
        {
            var detailModal = PresentModalViewController(_ItemDetailModalPrefab) as ItemDetailModal_VC;
            detailModal.Initialize(view.Item, ItemAction.None, 0, true);
            detailModal.OnCloseButtonPressed += () => { detailModal.DismissViewController(); };
        }
    }

    /// <summary>
    /// Clears the flag before handing the slot's reward to HandleLootReceieved2, so a later profile
    /// update does not show it again.
    /// </summary>
    private void HandleLootRequest()
	{
		DAS.Debug("LootDrop", "Handling loot request");
		if( _LootRequested )
		{
			// we had just made a loot request, let's see if we got news on it
			_LootRequested = false ;
			dlog("HandleLootRequest: " + _LootRequestIndex + " : " + _LootReceived[ _LootRequestIndex ]);
			HandleLootReceieved2( _LootReceived[ _LootRequestIndex ] );
		}
	}

	private void ShowContinueButton()
	{
        // Only shows the button; WillTransitionIn hides it again on the next entry.
        _ContinueButton.gameObject.SetActive(true);
	}
}
