/*
 * Shows one loot drop being opened. The drop comes from SetModalLootDrop or else from the static
 * stash slot, and SetupView wires the buttons. Tapping the box opens the drop. The returned
 * rewards fill the card list, and the first reward drives the large reward view and the reward
 * data that continue stores. Without a drop, the view shows an unavailability title and continue
 * only pops.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using DG.Tweening;
using Cyvavio.Audio;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public partial class sb_LootDrop_ViewController : ViewController {
  private const int kLootTypeItem = 1;
  private const int kLootTypeUpgrade = 2;

  [SerializeField]
  private GameObject _BoxView;

  [SerializeField]
  private Button _BoxButton;

  [SerializeField]
  private OverdriveImage _BoxImage;

  [SerializeField]
  private Image _BoxTitleText;

  [SerializeField]
  private Image _BoxCaptionText;

  [SerializeField]
  private GameObject _LootView;

  [SerializeField]
  private Button _LootButton;

  [SerializeField]
  private OverdriveImage _LootImage;

  [SerializeField]
  private UpgradeCard _LootUpgradeCard;

  [SerializeField]
  private Text _LootItemNameText;

  [SerializeField]
  private Text _LootDescText;

  [SerializeField]
  private Text _LootCaptionText;

  [SerializeField]
  private OverdriveImage _LootGlowImage;

  [SerializeField]
  private OverdriveButton _ContinueButton;

  [SerializeField]
  private LootDropListViewDataSource _DataSource;

  [SerializeField]
  private ListView _CardListView;

  [SerializeField]
  private GameObject _ItemDetailModalPrefab;

  [SerializeField]
  private GameObject _CoinConversionText;

  /// <summary>
  /// Set by a box tap and cleared on the first response, so HandleLootOpened ignores any result
  /// that does not follow a tap.
  /// </summary>
  private bool _LootRequested;

  /// <summary>
  /// Holds the first reward of the opened drop and is set only when that reward was displayed.
  /// While it is null, SetRewardsData writes nothing.
  /// </summary>
  private LootReceived _LootDropAward;
  private LootDropHelper.LootUnion _LootUnion = null;
  public event Action OnContinueButtonClicked;

  public GameLobbyData PrevLobbyData;
  public ProfileData PrevProfileData;

  // DEBUG
  private bool _anim_debug = false;

  /// <summary>
  /// A drop given through SetModalLootDrop before this runs takes priority; the static slot is read
  /// only when none was given.
  /// </summary>
  protected override void WillTransitionIn() {

    if (_anim_debug) {
      Debug.Log("START METHOD : INSIDE ANIM DEBUG");
      this.SetupView();
      return;
    }

    if (_LootUnion == null) {
      DAS.Info("OpenPlayLootDrop.OnLoad", "Using loose loot drop from LootStash_DataSource");
      _LootUnion = LootStash_DataSource.LootUnionToBeOpened;
      // Clear out the static LootUnion now that this view is loaded
      // so the next 'naked' loot card will get the default
      LootStash_DataSource.LootUnionToBeOpened = null;
    }

    this.SetupView();
  }

  private void SetupView() {

    _BoxView.SetActive(false);
    _LootView.SetActive(false);

    if (_LootUnion != null) {
      if (!_anim_debug) {
        _BoxImage.SetSpriteFromKey(_LootUnion.GetSpriteResourceKey(), "LootCrateImages/Loot_Virtual_Single");
      }

      // Stays hidden until the opened loot arrives and ShowContinueButton runs.
      _ContinueButton.gameObject.SetActive(false);

      _BoxButton.onClick.AddListener(OnBoxClicked);
      _LootButton.onClick.AddListener(OnLootClicked);
      _ContinueButton.onClick.AddListener(() => {
        // Passing true completes running tweens before killing them. Rewards are stored before the
        // event and Pop, so listeners can read them.
        DOTween.KillAll(true);
        // If there are rewards, manually set the values to bring to the results view controller.
        SetRewardsData();
        if (OnContinueButtonClicked != null) {
          OnContinueButtonClicked();
        }
        base.NavigationController.Pop();
      });
      _CardListView.GetComponent<LootDropListViewCellBinding>().OnCardSelected += OnCardSelected;
    } else {
      // Without a drop, the box art and caption are hidden and the title shows the unavailability
      // text.
      _BoxImage.gameObject.SetActive(false);
      _BoxCaptionText.gameObject.SetActive(false);
      _BoxTitleText.GetComponentInChildren<OverdriveText>().text = Localization.Get("store.error.availability.title");
      _ContinueButton.onClick.AddListener(() => {
        base.NavigationController.Pop();
      });
    }
  }

  private void HandleShowLootAnimationOnPlay() {

    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx__Loot_Awarded_Appear_Anim);
  }

  private void OnCardSelected(ItemCard_View view) {
    // Only cards that hold an item open the detail modal, and its close button calls DismissModal.
    if (view.Item != null) {
      var detailModal = GameManager.NavigationController.PresentModal("carddetail_modal") as sb_CardDetail_Modal;
      detailModal.Initialize(view.Item, ItemAction.None, 0, true);
      detailModal.OnCloseButtonPressed += () => {
        GameManager.NavigationController.DismissModal();
      };
    }
  }

  private void SetRewardsData() {
    // Only the first reward counts. An item or an upgrade adds one image key and leaves
    // PointsAwarded at 0. LootBox and unlisted types are never stored, so the else branch gets
    // coins; for example, a count of 50 sets PointsAwarded to 50. The data is dropped when
    // GameConfig is null.
    if (null != _LootDropAward) {
      ResultsRewardData data = new ResultsRewardData();
      uint coins = 0;

      if (_LootDropAward.eLootDropRewardType == ELootDropRewardType.Item) {
        data.GarageLootImages.Add(ImageLoaderHelper.GetItemImageResourceKey(GameItem.GetItem(_LootDropAward.rewardId), ItemImageSize.Medium));
      }
      else if (_LootDropAward.eLootDropRewardType == ELootDropRewardType.Upgrade) {
        data.GarageLootImages.Add("UpgradeImages/ui_icon_" + GameUpgradeGen2.GetUpgrade(_LootDropAward.rewardId).EffectName);
      }
      else {
        coins += _LootDropAward.count;
      }
      data.PointsAwarded = coins;
      if (ApplicationServices.GameConfig != null) ApplicationServices.GameConfig.Match.RewardData = data;
    }
  }

  /// <summary>
  /// The box is tapped open once: the engine is asked, through the loot union, to open this drop,
  /// and when its contents come back HandleLootOpened shows them and the continue button appears.
  /// </summary>
  private void OnBoxClicked() {
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Boxtap);
    _BoxButton.onClick.RemoveAllListeners();
    _LootRequested = true;
    // LootShakeComplete runs after HandleLootOpened in the same callback, so the open sound and
    // the continue button follow every response, whether a reward was displayed or not.
    _LootUnion.OpenLoot((lootReceived) => {
      HandleLootOpened(lootReceived);
      LootShakeComplete();
    });
  }

  private void LootShakeComplete() {
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Boxopen);
    _LootImage.transform.DOKill();
    ShowContinueButton();
  }

  private void OnLootClicked() {
    GameAudioClient.PostUIEvent(GenericEvent.Play__Sfx_Ui__Selectprimary);
  }

  /// <summary>
  /// Uses the first vehicle id. For example, [3, 5] logs a warning naming 2 vehicles and returns
  /// vehicle 3's name, while an empty array logs an error and returns "None".
  /// </summary>
  private string GetVehicleNameFromEligibleVehicles (byte[] eligibleVehicles) {
    if (eligibleVehicles.Length > 0) {
      if (eligibleVehicles.Length > 1) {
        DAS.Warn("LootDrop_ViewController.GetVehicleNameFromEligibleVehicles", "Multiple (" + eligibleVehicles.Length + ") Eligible Vehicles - using first one!");
      }
      return (Cyvavio.Models.Vehicle.GetVehicleDisplayName (eligibleVehicles [0]));
    } else {
      DAS.Error("LootDrop_ViewController.VehicleName", "No Eligible Vehicles!");
      return ("None");
    }
  }

  private string GetPrizeVehicleName(object basePrize) {
    // Anything that is not an upgrade is cast to GameItem, which throws InvalidCastException for
    // other types.
    if (basePrize is GameUpgradeGen2) {
      GameUpgradeGen2 upgrade = (GameUpgradeGen2)basePrize;
      return GetVehicleNameFromEligibleVehicles(upgrade.EligibleVehicles);
    }
    else {
      GameItem item = (GameItem)basePrize;
      return GetVehicleNameFromEligibleVehicles(item.EligibleVehicles);
    }
  }

  private void HandleLootOpened(LootReceived[] lootReceived) {
    // Fills the card list with every reward and shows the coin note if any reward is coins. Only
    // the first reward, which must exist, drives the title, text and image. For example, [50
    // coins, item] shows the note and the title "50 COINS".
    if (_LootRequested) {
      _LootRequested = false;
      _DataSource.LootArray = lootReceived;
      _CardListView.ReloadData();

      bool containsCoin = lootReceived.Any(loot => loot.eLootDropRewardType == ELootDropRewardType.Coins);
      _CoinConversionText.SetActive(containsCoin);

      string titleText = null;
      string descText = null;
      string captionText = null;

      // Both reward visuals are hidden first, and each displaying case re-enables only the one it
      // uses.
      _LootUpgradeCard.gameObject.SetActive(false);
      _LootImage.gameObject.SetActive(false);
      switch (lootReceived[0].eLootDropRewardType) {
      // An unopened box leaves titleText null, so the error branch below runs instead of showing
      // it.
      case ELootDropRewardType.LootBox:
        DAS.Error("OpenPlayLootDrop", "Loot drop box unopened");
        break;
      case ELootDropRewardType.Item:
        _LootImage.gameObject.SetActive(true);
        GameItem itemLoot = GameItem.GetItem(lootReceived[0].rewardId);
        titleText = itemLoot.ItemName.ToUpper();
        descText = itemLoot.ItemDescription;
        _LootImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(itemLoot, ItemImageSize.Medium));

        captionText = String.Format(Localization.Get("tournamentStarsLootDrop.usedWithVehicleName").ToUpper(), GetPrizeVehicleName(itemLoot).ToUpper());

        break;
      case ELootDropRewardType.Upgrade:
        _LootUpgradeCard.gameObject.SetActive(true);
        GameUpgradeGen2 upgradeLoot = GameUpgradeGen2.GetUpgrade(lootReceived[0].rewardId);
        titleText = upgradeLoot.Name.ToUpper();
        descText = upgradeLoot.Description;
        // Needs at least one eligible vehicle. An empty array throws here, before the caption's
        // "None" fallback is reached.
        _LootUpgradeCard.SetUpgradeImages(upgradeLoot, upgradeLoot.EligibleVehicles[0], string.Empty);

        captionText = String.Format(Localization.Get("tournamentStarsLootDrop.usedWithVehicleName").ToUpper(), GetPrizeVehicleName(upgradeLoot).ToUpper());

        break;
      case ELootDropRewardType.Coins:
        _LootImage.gameObject.SetActive(true);
        // Concatenation gives, for example, "50 COINS"; only the literal is upper-cased.
        titleText = lootReceived[0].count + " Coins".ToUpper();
        descText = string.Empty;
        captionText = string.Empty;
        break;
      }

      // A null title marks a type that no case displayed. In that case neither the loot view nor
      // _LootDropAward changes.
      if (titleText != null) {
        _LootItemNameText.text = titleText;
        _LootDescText.text = descText;
        _BoxView.SetActive(false);
        _LootView.SetActive(true);
        _LootDropAward = lootReceived [0];
        _LootCaptionText.text = captionText;


      } else {
        DAS.Error("LootDrop", "Requested Loot Failed");
      }
    }
  }

  private void ShowContinueButton() {
    _ContinueButton.gameObject.SetActive(true);
  }

  public void SetModalLootDrop(LootDropHelper.LootUnion lootData) {
    // Takes priority over the static slot only when called before WillTransitionIn. A second call
    // logs an error but still replaces the drop.
    if (_LootUnion != null) {
      DAS.Error("OpenPlayLootDrop.SetModalLootDrop", "loot drop is already set!!");
    }
    DAS.Info("OpenPlayLootDrop.SetModalLootDrop", "Setting custom loot drop");
    _LootUnion = lootData;
  }
}
