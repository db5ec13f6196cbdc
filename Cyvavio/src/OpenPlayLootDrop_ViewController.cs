/*
 * Shows one loot box being opened and then its contents, and records what was won before moving
 * on. Start picks the loot to open: either a union passed in through SetModalLootDrop or the last
 * loose drop in the local profile. SetupView then wires the buttons. Tapping the box asks the
 * union to open the loot. Its callback fills the card list with every reward, shows the first
 * reward in the detail area and reveals the continue button. Continue writes the first reward into
 * the match reward data. It then either raises OnContinueButtonClicked, when the view was opened
 * as a modal, or segues to the messaging or results screen.
 */
using Cyvavio.Audio;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Cyvavio.Models;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using static Cyvavio.UI.LootDropHelper;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Linq;
using Cyvavio.AudioMetaData;
using Cyvavio.DriveEngine;
using Random = UnityEngine.Random;
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.Utilities;
using Cyvavio;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;

public partial class OpenPlayLootDrop_ViewController : ViewController {
    private const int kLootTypeItem = 1;
    private const int kLootTypeUpgrade = 2;
    
    [SerializeField] private GameObject _BoxView;
    [SerializeField] private Button _BoxButton;
    [SerializeField] private OverdriveImage _BoxImage;
    [SerializeField] private Image _BoxTitleText;
    [SerializeField] private Image _BoxCaptionText;
    
    [SerializeField] private GameObject _LootView;
    [SerializeField] private Button _LootButton;
    [SerializeField] private OverdriveImage _LootImage;
    [SerializeField] private UpgradeCard _LootUpgradeCard;
    [SerializeField] private Text _LootItemNameText;
    [SerializeField] private Text _LootDescText;
    [SerializeField] private Text _LootCaptionText;
    [SerializeField] private OverdriveImage _LootGlowImage;
    
    [SerializeField] private OverdriveButton _ContinueButton;
    [SerializeField] private LootDropListViewDataSource _DataSource = null; 
    [SerializeField] private ListView _CardListView = null;
    
    [SerializeField] private GameObject _ItemDetailModalPrefab;

    [SerializeField] private GameObject _CoinConversionText;
    
    /// <summary>
    /// Raised at most once per assignment: the continue handler clears it after invoking it.
    /// </summary>
    public event Action OnContinueButtonClicked;

    public GameLobbyData PrevLobbyData;
    public ProfileData PrevProfileData;
    
    /// <summary>
    /// Set when the box is tapped and cleared by the first result handled, so HandleLootOpened acts
    /// on a reply only after a request.
    /// </summary>
    private bool _LootRequested = false;
    /// <summary>
    /// The first reward of the opened drop; it stays null until a reward is shown, and
    /// SetRewardsData writes nothing while it is null.
    /// </summary>
    private LootReceived _LootDropAward = null;
    private LootUnion _LootUnion;

    /// <summary>
    /// When true, Start skips choosing a loot union and SetupView leaves the box sprite unset.
    /// </summary>
    private bool _anim_debug = false;
    
    /// <summary>
    /// Reset here in OnLoad, so SetModalLootDrop must run after OnLoad, and also before Start, for
    /// the modal path to be taken.
    /// </summary>
    private bool _IsModal;
    
    protected override void OnLoad()
    {
        base.OnLoad();        

        _IsModal = false;
    }
    
    // Use this for initialization
    void Start()
    {
        if(_anim_debug)
        {
            Debug.Log("START METHOD : INSIDE ANIM DEBUG");
            SetupView();
            return;
        }
        
        // Without a custom loot drop, show the top unopened loose drop from the profile
        if (_LootUnion == null)
        {
            DAS.Info("OpenPlayLootDrop.OnLoad", "Using default loose drop from profile");
            var unopenedLootDropIds = ApplicationServices.ProfileService.GetLocalProfile().LooseLootDropIds;
            // The last index of the loose-drop list is passed as the union's id, and the entry at
            // that index supplies the drop type; for a list of three, index 2 and the value at [2]
            // are used.
            uint lootBoxServerId = (uint)(unopenedLootDropIds.Length-1);
            var lootDropType = (ushort)unopenedLootDropIds[lootBoxServerId];
            _LootUnion = new LootUnion(lootBoxServerId, lootDropType);
        }

        SetupView();
    }

    /// <summary>
    /// Runs once from Start, so each listener below is added only once.
    /// </summary>
    private void SetupView()
    {
        _BoxView.SetActive(false);
        // don't show the loot drop until it's loaded
        _LootView.SetActive(false);
        // Update box image
        if (!_anim_debug) {
            _BoxImage.SetSpriteFromKey(_LootUnion.GetSpriteResourceKey(), "LootCrateImages/Loot_Virtual_Single");
        }

        _ContinueButton.gameObject.SetActive(false);

        _BoxButton.onClick.AddListener(OnBoxClicked);
        _LootButton.onClick.AddListener(OnLootClicked);
        _ContinueButton.onClick.AddListener(() =>
        {  
            // Passing true completes every running tween before the rewards are recorded and the
            // view moves on.
            DOTween.KillAll(true);
            SetRewardsData();
            if (_IsModal)
            {
                if (null != OnContinueButtonClicked)
                {
                    OnContinueButtonClicked();
                    OnContinueButtonClicked = null;
                }
            }
            else
            {
                // The messaging screen is used only when the feature is enabled and the tip data
                // asks for it; otherwise the results screen follows.
                bool showMessagingPage = FeatureGate.IsFeatureEnabled(FeatureType.Messaging_Surface);

                if (showMessagingPage && GameTipsJSONData.CurrentData.ShouldShowTipSurface())
                {
                    PerformSegueWithIdentifier("Messaging_Push");
                }
                else
                {
                    PerformSegueWithIdentifier("Results_Push");
                }
            }
        });
        
        if (_IsModal)
        {
            // A modal copy counts its transition as done as soon as it is set up.
            DidTransitionIn();
        }

        // Tapping a card in the reward list opens its item detail modal.
        _CardListView.GetComponent<LootDropListViewCellBinding>().OnCardSelected += OnCardSelected;
    }

    private void HandleShowLootAnimationOnPlay()
    {
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx__Loot_Awarded_Appear_Anim);
    }

    private void OnCardSelected(ItemCard_View view)
    {
        // Cards without an item, such as coins or upgrades, open nothing.
        if(view.Item != null)
        {
            ItemDetailModal_VC detailModal = PresentModalViewController(_ItemDetailModalPrefab) as ItemDetailModal_VC;
            detailModal.Initialize(view.Item, ItemAction.None, 0, true);
            detailModal.OnCloseButtonPressed += () => 
            {
                detailModal.DismissViewController();
            };
        }
    }
    
    /// <summary>
    /// Turns the single stored reward into ResultsRewardData. An item or upgrade adds an image key
    /// and leaves points at 0. Any other type adds its count as points; a coin reward of count 50
    /// gives PointsAwarded = 50. The result is stored only when GameConfig exists.
    /// </summary>
    private void SetRewardsData()
    {
        if (null != _LootDropAward)
        {
            ResultsRewardData rewards = new ResultsRewardData();
            uint coins = 0;
            
            if (_LootDropAward.eLootDropRewardType == ELootDropRewardType.Item)
            {
                GameItem item = GameItem.GetItem(_LootDropAward.rewardId);
                rewards.GarageLootImages.Add(ImageLoaderHelper.GetItemImageResourceKey(item, ItemImageSize.Medium));
            }
            else if(_LootDropAward.eLootDropRewardType == ELootDropRewardType.Upgrade)
            {
                GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(_LootDropAward.rewardId);
                rewards.GarageLootImages.Add("UpgradeImages/ui_icon_" + upgrade.EffectName);
            }
            else
            {
                coins += _LootDropAward.count;
            }
            
            rewards.PointsAwarded = coins;

            if (null != Cyvavio.ApplicationServices.GameConfig)
            {
                Cyvavio.ApplicationServices.GameConfig.Match.RewardData = rewards;
            }
        }
    }
    
    /// <summary>
    /// The box is tapped open once: the engine is asked, through the loot union, to open this drop,
    /// and when its contents come back HandleLootOpened shows them and the continue button appears.
    /// </summary>
    private void OnBoxClicked()
    {
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Boxtap);
        // Removing the listeners makes further taps on the box do nothing, so the loot is
        // requested only once.
        _BoxButton.onClick.RemoveAllListeners();
        _LootRequested = true;
        _LootUnion.OpenLoot((lootReceived) =>
        {
            HandleLootOpened(lootReceived);
            // Runs right after the result is handled, stopping tweens on the loot image and
            // revealing the continue button.
            LootShakeComplete();
        });
    }

    private void LootShakeComplete()
    {
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Boxopen);
        _LootImage.transform.DOKill();
        ShowContinueButton();
    }
    
    private void OnLootClicked()
    {
        GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectprimary);
    }

    /// <summary>
    /// An empty list logs an error and gives "None". With several vehicles, the first is used after
    /// a warning.
    /// </summary>
    private string GetVehicleNameFromEligibleVehicles(byte[] eligibleVehicles)
    {
        if (eligibleVehicles.Length > 0)
        {
            if (eligibleVehicles.Length > 1)
                DAS.Warn("LootDrop_ViewController.GetVehicleNameFromEligibleVehicles", "Multiple (" + eligibleVehicles.Length + ") Eligible Vehicles - using first one!");
            return Vehicle.GetVehicleDisplayName(eligibleVehicles[0]);
        }

        DAS.Error("LootDrop_ViewController.VehicleName", "No Eligible Vehicles!");
        return "None";
    }
    
    /// <summary>
    /// Anything that is not an upgrade is cast to GameItem, so callers must pass one of these two
    /// types.
    /// </summary>
    private string GetPrizeVehicleName(object basePrize)
    {
        if (basePrize is GameUpgradeGen2)
        {
            GameUpgradeGen2 upgrade = (GameUpgradeGen2)basePrize;
            return GetVehicleNameFromEligibleVehicles(upgrade.EligibleVehicles);
        }

        GameItem cosmeticItem = (GameItem)basePrize;
        return GetVehicleNameFromEligibleVehicles(cosmeticItem.EligibleVehicles);
    }
    
    private void HandleLootOpened(LootReceived[] lootReceived)
    {
        if(_LootRequested)
        {
            _LootRequested = false;

            // The list view gets every reward, while the detail area below shows only the first
            // one.
            _DataSource.LootArray = lootReceived;
            _CardListView.ReloadData();

            bool hasCoinLootDrops = lootReceived.Any(loot => loot.eLootDropRewardType == ELootDropRewardType.Coins);
            // The coin conversion note is visible only when at least one reward in the drop is
            // coins.
            _CoinConversionText.SetActive(hasCoinLootDrops);
            
            string lootItemNameStr = null;
            string lootDescStr = null;
            string lootCaptionStr = null;
            // Both visuals start hidden, and each case turns on the one it uses.
            _LootUpgradeCard.gameObject.SetActive(false);
            _LootImage.gameObject.SetActive(false);
            
            // Loot view shows first item in loot drop
            switch(lootReceived[0].eLootDropRewardType)
            {
                // An unopened box sets no name, so it takes the failure branch below.
                case ELootDropRewardType.LootBox:
                    DAS.Error("OpenPlayLootDrop", "Loot drop box unopened");
                    break;
                case ELootDropRewardType.Item:
                    _LootImage.gameObject.SetActive(true);
                    GameItem item = GameItem.GetItem(lootReceived[0].rewardId);
                    lootItemNameStr = item.ItemName.ToUpper();
                    lootDescStr = item.ItemDescription;
                    _LootImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(item, ItemImageSize.Medium), null);
                    lootCaptionStr = string.Format(Localization.Get("tournamentStarsLootDrop.usedWithVehicleName").ToUpper(), GetPrizeVehicleName(item).ToUpper());
                    break;
                case ELootDropRewardType.Upgrade:
                    _LootUpgradeCard.gameObject.SetActive(true);
                    GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(lootReceived[0].rewardId);
                    lootItemNameStr = upgrade.Name.ToUpper();
                    lootDescStr = upgrade.Description;
                    // The upgrade card is drawn for its first eligible vehicle.
                    _LootUpgradeCard.SetUpgradeImages(upgrade, upgrade.EligibleVehicles[0], string.Empty);
                    lootCaptionStr = string.Format(Localization.Get("tournamentStarsLootDrop.usedWithVehicleName").ToUpper(), GetPrizeVehicleName(upgrade).ToUpper());
                    break;
                case ELootDropRewardType.Coins:
                    _LootImage.gameObject.SetActive(true);
                    // For a count of 50 this gives "50 Coins", shown as "50 COINS".
                    lootItemNameStr = lootReceived[0].count + " Coins";
                    lootItemNameStr = lootItemNameStr.ToUpper();
                    lootDescStr = "";
                    lootCaptionStr = "";
                    break;
            }
            
            // A null name means no case produced a reward: the box view stays as it was and
            // _LootDropAward is not set.
            if(lootItemNameStr != null)
            {
                _LootItemNameText.text = lootItemNameStr;
                _LootDescText.text = lootDescStr;
                _BoxView.SetActive(false);
                _LootView.SetActive(true);
                _LootDropAward = lootReceived[0];
                _LootCaptionText.text = lootCaptionStr;
            }
            else
            {
                DAS.Error("LootDrop", "Requested Loot Failed");
            }
        }
    }
    
    private void ShowContinueButton()
    {
        _ContinueButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// LootDrop's default behavior is to show the top loose loot drop from the local profile.
    /// This function allows us to override that behavior and define a custom loot drop for this view.
    /// </summary>
    /// <param name="lootData"></param>
    public void SetModalLootDrop(LootUnion lootData)
    {
        // The error is only logged; the new union still replaces the old one.
        if (_LootUnion != null)
        {
            DAS.Error("OpenPlayLootDrop.SetModalLootDrop", "loot drop is already set!!");
        }
        DAS.Info("OpenPlayLootDrop.SetModalLootDrop", "Setting custom loot drop");
        _LootUnion = lootData;
        // Marks the view as modal, so continue raises OnContinueButtonClicked instead of segueing.
        _IsModal = true;
    }
}
