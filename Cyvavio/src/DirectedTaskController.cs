/*
 * Builds one row of the directed task list from a DirectedTaskContainer. GenerateItem instantiates
 * the row prefab and calls Initialize, which hides the status-specific parts and then shows those
 * matching the task's status, along with the body text, icons, reward or claim button. Title and
 * body text come from localization keys built from the task's primary type, with a phrase appended
 * for each modifier. Icons come from a resource key for the primary event and for each modifier,
 * each placed in a prefab chosen by type. A claim press is reported through OnClaimPressed with
 * the task's container.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyvavio.Core.Utilities;


public class DirectedTaskController : Cyvavio.BaseBehaviour {

  // Overview
  [SerializeField] private Cyvavio.UI.OverdriveText _TitleText;

  // Body
  [SerializeField] private Cyvavio.UI.OverdriveText _BodyText;

  // Footer
  [SerializeField] private  Cyvavio.UI.OverdriveText _FooterText;

  // Icons
  [SerializeField] private Transform _IconContainer;
  /// <summary>
  /// One icon prefab per category. The two GetPrefab overloads choose among them and fall back to
  /// the commander prefab.
  /// </summary>
  [SerializeField] private GameObject _IconPrefab_Commander;
  [SerializeField] private GameObject _IconPrefab_Feature;
  [SerializeField] private GameObject _IconPrefab_GameMode;
  [SerializeField] private GameObject _IconPrefab_Medal;
  [SerializeField] private GameObject _IconPrefab_Track;
  [SerializeField] private GameObject _IconPrefab_Vehicle;
  [SerializeField] private GameObject _IconPrefab_Weapon;
  [SerializeField] private GameObject _IconPrefab_UnderXSeconds;
  [SerializeField] private GameObject _IconPrefab_UsingItemType;

  [SerializeField] private Cyvavio.UI.OverdriveButton _FooterClaimButton;
  [SerializeField] private GameObject _BodyPanelUncomplete;
  [SerializeField] private GameObject _BodyPanelUnclaimed;
  [SerializeField] private GameObject _BodyPanelClaimed;
  [SerializeField] private GameObject _BodyCoinCardContainer;
  [SerializeField] private GameObject _ClaimedText;
  [SerializeField] private OverdriveImage _FrameImage;

  // Colors
  private Color COLOR_STANDARD = new Color(0.45f, 0.898f, 0.996f);
  /// <summary>
  /// Replaces COLOR_STANDARD on the frame only for completed, unclaimed tasks.
  /// </summary>
  private Color COLOR_CLAIMABLE = new Color(1f, 0.659f, 0.118f);

  public Action<DirectedTaskContainer> OnClaimPressed;
	/// <summary>
	/// Read only inside Initialize, and only for completed, unclaimed tasks. GenerateItem calls
	/// Initialize before returning, so a value set afterward appears only if Initialize runs again.
	/// </summary>
	public string PrependBodyText = string.Empty;

  public static DirectedTaskController GenerateItem(DirectedTaskContainer container) {
    // Loads the row prefab from a resource path. The caller must parent and scale the new
    // instance, as DirectedPlay_VC does.
    GameObject baseBadgeItem = ResourceCache.sInstance.LoadAsset<GameObject>("UIPrefabs/DirectedTaskItem", false);
    GameObject newItem = GameObject.Instantiate(baseBadgeItem);
    newItem.SetActive(true);

    DirectedTaskController controller = newItem.GetComponent<DirectedTaskController>();
    controller.Initialize(container);
    return controller;
  }

  public void Initialize(DirectedTaskContainer container) {
    // The title is set for every status, including Claimed.
    _TitleText.text = GetTitleLocalized(container);

    // Red body
    _BodyPanelUncomplete.SetActive(false);

    // Grey body
    _BodyPanelUnclaimed.SetActive(false);

    // DK Grey body
    _BodyPanelClaimed.SetActive(false);

    _FooterClaimButton.gameObject.SetActive(false);
    _FooterText.gameObject.SetActive(false);

    // Everything status-specific is reset first, including the frame colour, so calling Initialize
    // again on the same row leaves only the current status's parts showing.
    _ClaimedText.SetActive(false);

    _FrameImage.color = COLOR_STANDARD;

    // A status matched by no branch leaves only the title and the standard frame.
    if(container.status == DirectedTaskStatus.NotCompletedNotClaimed) {
      _BodyPanelUncomplete.SetActive(true);
      _BodyText.text = GetBodyLocalized(container);

      LoadIcons(container);

      _FooterText.gameObject.SetActive(true);
      // The reward follows a ¢ sign, so a reward of 50 reads ¢50.
      _FooterText.text = "¢" + container.coinReward;
    } else if(container.status == DirectedTaskStatus.CompletedNotClaimed) {
      _BodyPanelUncomplete.SetActive(true);
      _FooterClaimButton.gameObject.SetActive(true);

			// A non-empty prefix gets one separating space. With the prefix "Done!" and the body
			// "Win a race", the result is "Done! Win a race".
			string prepend = PrependBodyText != string.Empty ? PrependBodyText + " " : string.Empty;
      _BodyText.text = prepend + GetBodyLocalized(container);

      LoadIcons(container);

      _FrameImage.color = COLOR_CLAIMABLE;

      // Clearing first keeps a repeated Initialize from raising OnClaimPressed more than once per
      // press.
      _FooterClaimButton.onClick.RemoveAllListeners();
      _FooterClaimButton.onClick.AddListener(() => {
        if(OnClaimPressed != null) {
          OnClaimPressed(container);
        }
      });
    } else if (container.status == DirectedTaskStatus.Claimed) {
      // Claimed rows set no body text or icons here.
      _BodyPanelClaimed.SetActive(true);
      _ClaimedText.SetActive(true);
    }
  }

  private string GetTitleLocalized(DirectedTaskContainer task) {
    // An explicit title key wins. Otherwise the key is built from the primary type's name, so
    // EarnMedal gives directedPlay.primaryTask.EarnMedal.
    if (task.titleKey != string.Empty) {
      return Localization.Get(task.titleKey);
    }

    return Localization.Get(string.Format("directedPlay.primaryTask.{0}", task.eventData.primaryEvent.primaryType.ToString()));
  }

  private string GetPrimaryBodyVersionLocalized(DirectedTaskContainer task) {
    string basekey = string.Format("directedPlay.primaryTask.{0}", task.eventData.primaryEvent.primaryType.ToString());
    string data = GetPrimaryData(task.eventData.primaryEvent.primaryType, task.eventData.primaryEvent.primaryData);
    string type = string.Empty;
    // Type and level are filled only for EquipItem and EquipUpgrade. Other primary types pass an
    // empty type and level 1 to the format.
    uint level = 1;
    switch (task.eventData.primaryEvent.primaryType) {
    case DirectedTaskPrimaryType.EquipItem:
      GameItem item = GameItem.GetItem(task.eventData.primaryEvent.primaryData);
      // The item's bay type decides whether the label is the weapon text or the special text.
      if (item.BayType == (uint)BayType.Weapon) {
        type = Localization.Get("garage.itemDetail.weapon");
      } else {
        type = Localization.Get("garage.itemDetail.special");
      }
      level = item.Level;
      break;
    case DirectedTaskPrimaryType.EquipUpgrade:
      GameUpgradeGen2 upgrade = GameUpgradeGen2.GetUpgrade(task.eventData.primaryEvent.primaryData);
      type = Localization.Get("garage.itemDetail.upgrade");
      level = upgrade.Level;
      break;
    }
    // The localized ".body" text is a format string: {0} is the class label, {1} the name from
    // GetPrimaryData and {2} the level.
    return string.Format(Localization.Get(basekey + ".body"), type, data, level);
  }

  private string GetBodyLocalized(DirectedTaskContainer task) {
    // A bodyKey replaces all generated text, including the modifier phrases.
    if (task.bodyKey != string.Empty) {
      return Localization.Get(task.bodyKey);
    }

    string primary = GetPrimaryData(task.eventData.primaryEvent.primaryType, task.eventData.primaryEvent.primaryData);
    string basebody = string.Empty;
    string basekey = string.Format("directedPlay.primaryTask.{0}", task.eventData.primaryEvent.primaryType.ToString());
    // A ".body" entry for this primary type selects the templated text. Otherwise the body is the
    // title followed by a space and the primary name, or the title alone when the name is empty.
    if (Localization.HasKey(basekey + ".body")) {
      basebody = GetPrimaryBodyVersionLocalized(task);
    } else {
      basebody = GetTitleLocalized(task) + (primary != string.Empty ? " " + primary : string.Empty);
    }

    string modifier = string.Empty;
    foreach(var mod in task.eventData.modifiers) {
      modifier = modifier + GetModifierString(mod) + " ";
    }

    // The result always ends with a space. With no modifiers it is basebody plus one space; with
    // two modifiers it is basebody, space, first phrase, space, second phrase, space.
    return basebody + " " + modifier;
  }

  private void LoadIcons(DirectedTaskContainer container) {
    // Only DisableCommander yields a placeholder key; other primary types pass null.
    string placeholderImageKey = GetPlaceholderIconKey(container.eventData.primaryEvent);

    string iconKeyPrimary = GetIconKey(container.eventData.primaryEvent);

    // Clear out old icons
    for(int ndx = _IconContainer.childCount - 1; ndx >= 0; ndx--) {
      Destroy(_IconContainer.GetChild(ndx).gameObject);
    }

    if (iconKeyPrimary != string.Empty) {
      string secondaryIconKey = string.Empty;
      if(container.eventData.primaryEvent.primaryType == DirectedTaskPrimaryType.DisableCommander) {
        uint commanderType = container.eventData.primaryEvent.primaryData;
        // Tier is treated as 1-based: tier 1 selects BADGE_RESOURCE_KEYS[0].
        secondaryIconKey = CommanderType.BADGE_RESOURCE_KEYS[CommanderType.GetCommanderType(commanderType).Tier - 1];
      }
      LoadIcon(iconKeyPrimary, secondaryIconKey, GetPrefab(container.eventData.primaryEvent.primaryType), placeholderImageKey);
    }

    foreach(var mod in container.eventData.modifiers) {
      string iconKey = string.Empty;
      string secondaryIconKey = string.Empty;
      // This stays null, not empty, so only commander modifiers give LoadIcon a placeholder.
      string modifierPlaceholderKey = null;
      // Secondary types with no case here, such as MinimumStars and LeadingBy, leave iconKey empty
      // and get no icon, though GetModifierString still adds their text.
      switch (mod.secondaryType) {
      case DirectedTaskSecondaryType.AgainstCommander:
        iconKey = CommanderType.GetCommanderType(mod.secondaryData).TorsoLargeImageResourceKey;
        modifierPlaceholderKey = CommanderType.GetCommanderType(mod.secondaryData).TorsoLargePlaceholderResourceKey;
        secondaryIconKey = CommanderType.BADGE_RESOURCE_KEYS[CommanderType.GetCommanderType(mod.secondaryData).Tier - 1];
        break;
      case DirectedTaskSecondaryType.UsingItem:
        iconKey = Cyvavio.UI.ImageLoaderHelper.GetItemImageResourceKey(GameItem.GetItem(mod.secondaryData), Cyvavio.UI.ItemImageSize.Medium);
        break;
      case DirectedTaskSecondaryType.WithVehicle:
      case DirectedTaskSecondaryType.AgainstVehicle:
        // The byte cast keeps only the low eight bits of the modifier data.
        iconKey = Cyvavio.Bridge.MetaGameServices.GetVehicleImageResourceKey((byte)mod.secondaryData, Cyvavio.Bridge.VehicleImageType.Left, Cyvavio.Bridge.VehicleImageSize.Small);
        break;
      case DirectedTaskSecondaryType.OnTrack:
        // The data value is appended to a fixed prefix, so 3 gives icons/ui_icon_track_03.
        iconKey = "icons/ui_icon_track_0" + mod.secondaryData;
        break;
      case DirectedTaskSecondaryType.UnderXSeconds:
        iconKey = "Sprites/gesture_pressReleaseClock";
        break;
      case DirectedTaskSecondaryType.UsingItemType:
        iconKey = GameItem.GetImageKeyForAddOnStyle(mod.secondaryData);
        break;
      }
      if (iconKey != string.Empty) {
        LoadIcon(iconKey, secondaryIconKey, GetPrefab(mod.secondaryType), modifierPlaceholderKey);
      }
    }
  }

  /// <summary>
  /// Any primary type not listed falls through to the commander prefab.
  /// </summary>
  private GameObject GetPrefab(DirectedTaskPrimaryType primary) {
    switch(primary) {
    case DirectedTaskPrimaryType.PlayGameType:
    case DirectedTaskPrimaryType.WinGameType:
      return _IconPrefab_GameMode;
    case DirectedTaskPrimaryType.EarnMedal:
      return _IconPrefab_Medal;
    case DirectedTaskPrimaryType.EquipItem:
    case DirectedTaskPrimaryType.EquipUpgrade:
      return _IconPrefab_Weapon;
    case DirectedTaskPrimaryType.DisableCommander:
      return _IconPrefab_Commander;
    case DirectedTaskPrimaryType.DisableVehicle:
      return _IconPrefab_Vehicle;
    case DirectedTaskPrimaryType.HostGame:
    case DirectedTaskPrimaryType.JoinGame:
    case DirectedTaskPrimaryType.VisitFeature:
    case DirectedTaskPrimaryType.PurchaseItemShop:
		case DirectedTaskPrimaryType.CustomizeProfile:
    case DirectedTaskPrimaryType.CreateAccount:
      return _IconPrefab_Feature;
    default:
      return _IconPrefab_Commander;
    }

  }

  /// <summary>
  /// Any secondary type not listed falls through to the commander prefab.
  /// </summary>
  private GameObject GetPrefab(DirectedTaskSecondaryType secondary) {
    switch(secondary) {
    case DirectedTaskSecondaryType.UsingItem:
      return _IconPrefab_Weapon;
    case DirectedTaskSecondaryType.AgainstCommander:
      return _IconPrefab_Commander;
    case DirectedTaskSecondaryType.WithVehicle:
    case DirectedTaskSecondaryType.AgainstVehicle:
      return _IconPrefab_Vehicle;
    case DirectedTaskSecondaryType.OnTrack:
      return _IconPrefab_Track;
    case DirectedTaskSecondaryType.UnderXSeconds:
      return _IconPrefab_UnderXSeconds;
    case DirectedTaskSecondaryType.UsingItemType:
      return _IconPrefab_UsingItemType;
    default:
      return _IconPrefab_Commander;
    }

  }

  /// <summary>
  /// The prefab must carry a DirectedTaskIconView. The main sprite is set from key, falling back to
  /// placeholderImageKey, and the icon is then parented under _IconContainer.
  /// </summary>
  private void LoadIcon(string key, string secondaryKey, GameObject iconPrefab, string placeholderImageKey = null) {

    // Get Prefab
    GameObject iconGO = UnityEngine.Object.Instantiate(iconPrefab) as GameObject;

    DirectedTaskIconView iconView = iconGO.GetComponent<DirectedTaskIconView>();

    iconView.Icon.SetSpriteFromKey(key, placeholderImageKey);

    // The secondary image is shown whenever the prefab has one, even when secondaryKey is empty,
    // as it is for most icons.
    if (iconView.SecondaryIcon != null) {
      iconView.SecondaryIcon.gameObject.SetActive(true);
      iconView.SecondaryIcon.SetSpriteFromKey(secondaryKey, null);
    }

    // Instantiate Game Object
    iconGO.transform.SetParent(_IconContainer);
    // SetParent keeps the world transform by default, which can alter local scale under a scaled
    // container. Resetting it to one restores the prefab's size.
    iconGO.transform.localScale = Vector3.one;
  }

  private string GetIconKey(DirectedTaskPrimaryEvent primary) {
    string image = string.Empty;
    switch (primary.primaryType) {
    case DirectedTaskPrimaryType.PlayGameType:
    case DirectedTaskPrimaryType.WinGameType:
      // A game type missing from GameTypeDataDict leaves the key empty, so LoadIcons adds no
      // primary icon.
      if (GameModeUIData.GameTypeDataDict.ContainsKey(primary.primaryData)) {
        image = GameModeUIData.GameTypeDataDict[(uint)primary.primaryData].Icon;
      }
      break;
    case DirectedTaskPrimaryType.EarnMedal:
      image = "MedalImages/" + MedalType.GetMedalType(primary.primaryData).Image;
      break;
    case DirectedTaskPrimaryType.EquipItem:
      image = Cyvavio.UI.ImageLoaderHelper.GetItemImageResourceKey(GameItem.GetItem(primary.primaryData), Cyvavio.UI.ItemImageSize.Medium);
      break;
    case DirectedTaskPrimaryType.EquipUpgrade:
      image = GameUpgradeGen2.GetUpgrade(primary.primaryData).GetUpgradeResourceKey(Cyvavio.UI.ItemImageSize.Medium);
      break;
    case DirectedTaskPrimaryType.DisableVehicle:
      image = Cyvavio.Bridge.MetaGameServices.GetVehicleImageResourceKey((byte)primary.primaryData, Cyvavio.Bridge.VehicleImageType.Left, Cyvavio.Bridge.VehicleImageSize.Small);
      break;
    case DirectedTaskPrimaryType.DisableCommander:
      image = CommanderType.GetCommanderType(primary.primaryData).TorsoLargeImageResourceKey;
      break;
    case DirectedTaskPrimaryType.HostGame:
      image = "Icons/ui_icon_host";
      break;
    case DirectedTaskPrimaryType.JoinGame:
      image = "Icons/ui_icon_join";
      break;
    case DirectedTaskPrimaryType.CustomizeProfile:
		case DirectedTaskPrimaryType.CreateAccount:
      image = "Icons/ui_icon_profile";
      break;
    case DirectedTaskPrimaryType.VisitFeature:
      // Here primaryData is read as a DirectedTaskVisitFeatures value. A feature not listed gives
      // no icon.
      switch((DirectedTaskVisitFeatures)primary.primaryData) {
      case DirectedTaskVisitFeatures.CoinShop:
        image = "Icons/ui_icon_currency";
        break;
      case DirectedTaskVisitFeatures.Store:
        image = "Icons/ui_icon_shop";
        break;
      case DirectedTaskVisitFeatures.Guide:
        image = "Icons/ui_icon_guide";
        break;
      case DirectedTaskVisitFeatures.CommanderDetails:
        image = "Icons/ui_icon_profile";
        break;
      }
      break;
    }

    // Primary types with no case, such as PurchaseItemShop, return an empty key and so get no
    // primary icon.
    return image;
  }

  private string GetPlaceholderIconKey(DirectedTaskPrimaryEvent primary) {
    switch(primary.primaryType) {
    case DirectedTaskPrimaryType.DisableCommander:
      return CommanderType.GetCommanderType(primary.primaryData).TorsoLargePlaceholderResourceKey;
    }

    return null;
  }

  private string GetIconKey(DirectedTaskEventModifier modifier) {
    string image = string.Empty;
    return image;
  }

  /// <summary>
  /// Returns the display name of whatever the primary data refers to. A lookup that returns null,
  /// or a type with no case, gives an empty string.
  /// </summary>
  private string GetPrimaryData(DirectedTaskPrimaryType type, ushort data) {
    string outdata = string.Empty;
    switch(type) {
    case DirectedTaskPrimaryType.PlayGameType:
    case DirectedTaskPrimaryType.WinGameType:
      GameType gametype = GameType.GetGameType(data);
      outdata = gametype == null ? string.Empty : Localization.Get(gametype.Name);
      break;
    case DirectedTaskPrimaryType.EarnMedal:
      MedalType earnedMedal = MedalType.GetMedalType(data);
      // Medal names are quoted even when the lookup fails. The result is then a pair of empty
      // quotes, which is not empty, so GetBodyLocalized still appends it after the title.
      outdata = "\"" + (earnedMedal == null ? string.Empty : Localization.Get(earnedMedal.Name)) + "\"";
      break;
    case DirectedTaskPrimaryType.EquipItem:
      GameItem equippedItem = GameItem.GetItem(data);
      outdata = equippedItem == null ? string.Empty : equippedItem.ItemName;
      break;
    case DirectedTaskPrimaryType.EquipUpgrade:
      GameUpgradeGen2 equippedUpgrade = GameUpgradeGen2.GetUpgrade(data);
      outdata = equippedUpgrade == null ? string.Empty : equippedUpgrade.Name;
      break;
    case DirectedTaskPrimaryType.DisableCommander:
      CommanderType commander = CommanderType.GetCommanderType(data);
      outdata = commander == null ? string.Empty : commander.Name;
      break;
    case DirectedTaskPrimaryType.DisableVehicle:
      outdata = Cyvavio.Models.Vehicle.GetVehicleDisplayName((byte)data);
      break;
    }
    return outdata;
  }

  private string GetModifierString(DirectedTaskEventModifier modifier) {
    // The localized text for each secondary type is a format string. Its {0} is filled below, plus
    // {1} for UsingItem, where it is the item level. Types with no case are returned unformatted.
    string outdata = Localization.Get("directedPlay.secondaryTask." + modifier.secondaryType);
    switch(modifier.secondaryType) {
    case DirectedTaskSecondaryType.AgainstCommander:
      outdata = string.Format(outdata, CommanderType.GetCommanderType(modifier.secondaryData).Name);
      break;
    case DirectedTaskSecondaryType.UsingItem:
      GameItem item = GameItem.GetItem(modifier.secondaryData);
      outdata = string.Format(outdata, item.ItemName, item.Level);
      break;
    case DirectedTaskSecondaryType.WithVehicle:
    case DirectedTaskSecondaryType.AgainstVehicle:
      outdata = string.Format(outdata, Cyvavio.Models.Vehicle.GetVehicleDisplayName((byte)modifier.secondaryData));
      break;
    case DirectedTaskSecondaryType.OnTrack:
      // Track names use the key track_0 followed by the data, so 3 gives track_03.
      outdata = string.Format(outdata,  Localization.Get("track_0" + modifier.secondaryData));
      break;
    case DirectedTaskSecondaryType.MinimumStars:
      outdata = string.Format(outdata,  modifier.secondaryData);
      break;
    case DirectedTaskSecondaryType.LeadingBy:
      outdata = string.Format(outdata,  modifier.secondaryData);
      break;
    case DirectedTaskSecondaryType.UnderXSeconds:
      outdata = string.Format(outdata,  modifier.secondaryData);
      break;
    case DirectedTaskSecondaryType.UsingItemType:
      // Uses the first item with this add-on id to find its AddOnStyle, then localizes itemClass
      // followed by that style.
      GameItem item_type = GameItem.GetFirstItemOfAddonId(modifier.secondaryData);
      outdata = string.Format(outdata, Localization.Get("itemClass." + item_type.AddOnStyle));
      break;
    }
    return outdata;
  }
}

/// <summary>
/// Holds the two images of an icon prefab. SecondaryIcon may be left unassigned, which is why
/// LoadIcon checks it for null.
/// </summary>
public class DirectedTaskIconView : Cyvavio.BaseBehaviour {
  public OverdriveImage Icon;
  public OverdriveImage SecondaryIcon;
}
