/*
 * Runs the avatar customization screens: a body color picker, a gear overview with buttons for
 * character, colors and each gear slot, a gear list for one slot, and a male/female character
 * picker. The view controllers read the local profile's paper-doll data into a field, change it on
 * taps, and redraw an AvatarPaperDollController preview. Each list screen pairs a data source,
 * which fills a list and calls DataDidUpdate, with a cell binding. The binding marks the worn
 * cell, stores its path in SelectedIndex and forwards button clicks through DidSelectItemCell.
 * After layout, the controller selects and scrolls to SelectedIndex.
 */
using Cyvavio.Audio;
using Cyvavio.AudioMetaData.GameEvent;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System.Linq;
using System;

/// <summary>
/// Body color picker screen: holds a working copy of the avatar paper doll and previews each tapped
/// color on the paper doll. It stores the tapped cell's item index in color1, which other screens
/// use as an index into AvatarColorData.Colors.
/// </summary>
public class ProfileAvatarColor_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
  [SerializeField] private Cyvavio.Core.UI.ListView _BodyColorListView;
  [SerializeField] private AvatarPaperDollController _Paperdoll;
  
  /// <summary>
  /// Last color tapped; drives the preview and is sent as the analytics value.
  /// </summary>
  private UnityEngine.Color _SelectedColor;
  /// <summary>
  /// Fetched in OnLoad; WillTransitionIn reads its color1, so OnLoad must have run first.
  /// </summary>
  private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll _CurrentAvatar;

  /// <summary>
  /// Cached so HandleLayoutComplete can read the SelectedIndex that the binding records while cells
  /// are bound.
  /// </summary>
  private AvatarColorListCellBinding _Binding;


  protected override void OnLoad()
  {
    base.OnLoad();
    _CurrentAvatar = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();
    _Paperdoll.ConfigureAvatar(_CurrentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);
  }
  
  /// <summary>
  /// Subscribes to cell clicks and sets profileColor before UpdateData, so the binding can mark the
  /// worn color when the refreshed cells are bound.
  /// </summary>
  protected override void WillTransitionIn()
  {
    ((AvatarColorListCellBinding)_BodyColorListView.CellBinding).DidSelectItemCell += ReceivedDidSelectBodyCell;
    ((AvatarColorListCellBinding)_BodyColorListView.CellBinding).profileColor = _CurrentAvatar.color1;
    
    DAS.Event("ui.profile.customize.color_picker", "");
      
    // Refers to the same binding object cast just above; the as-cast gives null if the list's
    // binding is another type.
    _Binding = _BodyColorListView.CellBinding as AvatarColorListCellBinding;

	((AvatarColorListDatasource)(_BodyColorListView.DataSource)).UpdateData ();

	// Selection waits for layout, because SelectedIndex is only updated once the worn color's cell
	// has been bound.
	_BodyColorListView.OnLayoutListView += HandleLayoutComplete;
  }

  /// <summary>
  /// If the worn color's cell was never bound, SelectedIndex keeps its earlier value, which starts
  /// as (0, 0).
  /// </summary>
  private void HandleLayoutComplete()
  {
    _BodyColorListView.SelectItemAtIndexPath(_Binding.SelectedIndex);
    _BodyColorListView.ScrollToIndex(_Binding.SelectedIndex, 40f);
  }
  
  /// <summary>
  /// color is the boxed Color from the data source and path is the tapped cell's path. Tapping the
  /// third swatch gives path.Item 2, so color1 becomes 2, matching Colors[2].
  /// </summary>
  private void ReceivedDidSelectBodyCell(object color, Cyvavio.UI.IndexPath path)
  {
    Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);

    // Unboxing cast; it throws if the item is not a boxed UnityEngine.Color.
    _SelectedColor = (UnityEngine.Color)color; 

    _Paperdoll.ChangeBodyColor(_SelectedColor, AvatarPaperDollController.AvatarRigType.FullBody);
		// The item index is narrowed to ushort and becomes the avatar's color1.
		_CurrentAvatar.color1 = (ushort)path.Item;
    ((AvatarColorListCellBinding)_BodyColorListView.CellBinding).profileColor = _CurrentAvatar.color1;
    // Moves the list highlight to the tapped cell. profileColor, set just above, makes later
    // rebinds mark this same cell as worn.
    _BodyColorListView.SelectItemAtIndexPath(path);

    DAS.Event("ui.profile.customize.color_picker.select", _SelectedColor.ToString());
  }
}

// Cell for displaying the available colors that a player can color their robot.
public class AvatarColorListCell : ListViewCell
{
   public OverdriveImage colorImage;
   public Button cellButton;
   public OverdriveImage bgImage;
   public GameObject selectedStateObj;
    public Sprite frameSprite;
    public Sprite selectedSprite;
    public OverdriveImage frameImage;
    
    /// <summary>
    /// Shows the selected frame sprite for the worn color and the plain frame for every other
    /// color.
    /// </summary>
    public void SetIsEquipped(bool equipped)
    {
        frameImage.sprite = equipped ? selectedSprite : frameSprite;
    }
}


// Cell binding for displaying the available colors that a player can color their robot.
public class AvatarColorListCellBinding : ListViewCellBinding
{
	/// <summary>
	/// color1 value of the worn color; each bound cell compares its item index against it.
	/// </summary>
	public ushort profileColor;
	/// <summary>
	/// Path of the worn cell, recorded during binding; it stays (0, 0) until a cell matches
	/// profileColor.
	/// </summary>
	public IndexPath SelectedIndex = new IndexPath(0, 0);

  /// <summary>
  /// Raised with the bound data object and its index path when a cell's button is clicked.
  /// </summary>
  public event System.Action<object, Cyvavio.UI.IndexPath> DidSelectItemCell;
  
  /// <summary>
  /// Reads the color for the path, sets the frame, tints the swatch and adds a click listener.
  /// Example: with profileColor 4, the cell at item 4 gets the selected frame and its path becomes
  /// SelectedIndex.
  /// </summary>
  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    object selectedColor = _DataSource.ObjectAtIndexPath(indexPath);

    // A null item is logged, and the cell gets no new click listener.
    if (selectedColor == null)
    {
      DAS.Error("AvatarColorListCellBinding.OnBindListViewCell", "Failed to get color at index.  Item is null.");
      return;
    }

    // The list's cells must be AvatarColorListCell; the as-cast yields null for any other cell
    // type.
    AvatarColorListCell cell = listCell as AvatarColorListCell;

    // Only the item index is compared; the section is ignored.
    if (((ushort)indexPath.Item) == profileColor)
    {
		cell.SetIsEquipped (true); 
		SelectedIndex = indexPath;
    }
	else
	{
		cell.SetIsEquipped (false); 
	}

    cell.colorImage.color = (Color)selectedColor;
    // The swatch is drawn at 0.9 alpha through its canvas renderer.
    cell.colorImage.canvasRenderer.SetAlpha(0.9f);
    
    // The closure keeps this path and selectedColor, so a click reports the values bound at this
    // time.
    IndexPath indexPathRef = indexPath;
    // One listener is added on each bind; OnUnbindListViewCell removes them, so a reused cell does
    // not also report its older item.
    cell.cellButton.onClick.AddListener(() =>
                                        {
                                          // With no subscribers, a click does nothing.
                                          if (DidSelectItemCell != null)
                                          {
                                            DidSelectItemCell(selectedColor, indexPathRef);
                                          }
                                        });
  }
  
  /// <summary>
  /// RemoveAllListeners clears every script-added listener on the button, not only the one added in
  /// OnBindListViewCell.
  /// </summary>
  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    AvatarColorListCell cell = listCell as AvatarColorListCell;
    cell.cellButton.onClick.RemoveAllListeners();
  }
}


// Datasource for displaying the available colors that a player can color their robot.
public class AvatarColorListDatasource : Cyvavio.Core.UI.DataSource
{
	/// <summary>
	/// Empty until UpdateData runs, so NumberOfItems reports 0 before the first refresh.
	/// </summary>
	private List<UnityEngine.Color> _AvailableColors = new List<UnityEngine.Color> ();

	/// <summary>
	/// Any local profile update rebuilds the color list.
	/// </summary>
	protected override void RegisterCallbacks()
	{
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated += UpdateData;
	}
	
	protected override void UnregisterCallbacks()
	{
    Cyvavio.ApplicationServices.ProfileService.OnLocalProfileUpdated -= UpdateData;
	}
    
    /// <summary>
    /// Replaces the list with the Colors of a new AvatarColorData, then notifies the list view
    /// through DataDidUpdate.
    /// </summary>
    public void UpdateData() 
    {
		AvatarColorData colorData = new AvatarColorData ();

        _AvailableColors = colorData.Colors;

        DataDidUpdate();
    }
	
	/// <summary>
	/// The section argument is ignored; all colors form a single section.
	/// </summary>
	public override uint NumberOfItems(uint section)
	{
		return (uint)_AvailableColors.Count;
	}
	
	/// <summary>
	/// Returns the boxed Color at the item index; an index at or past Count throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public override object ObjectAtIndexPath(IndexPath indexPath)
	{
		return _AvailableColors[(int)indexPath.Item];
	}
}

// Main behaviors of the gear select.
public class ProfileAvatarDetail_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
    /// <summary>
    /// Opens the character picker; _ColorsButton opens the color picker and the four Equip buttons
    /// open the gear list for their slot.
    /// </summary>
    [SerializeField] private Cyvavio.UI.OverdriveButton _ChangeCharacterButton;
    [SerializeField] private Cyvavio.UI.OverdriveButton _ColorsButton;

    [SerializeField] private Cyvavio.UI.OverdriveButton _EquipHead;
    [SerializeField] private OverdriveImage _HeadImg;
    [SerializeField] private OverdriveImage _HeadTintImg;

    [SerializeField] private Cyvavio.UI.OverdriveButton _EquipArmor;
    [SerializeField] private OverdriveImage _ArmorImg;
    [SerializeField] private OverdriveImage _ArmorTintImg;

    [SerializeField] private Cyvavio.UI.OverdriveButton _EquipBelt;
    [SerializeField] private OverdriveImage _BeltTintImg; 
    [SerializeField] private OverdriveImage _BeltImg; 

    [SerializeField] private Cyvavio.UI.OverdriveButton _EquipGauntlet;
    [SerializeField] private OverdriveImage _GauntletImg;
  
    [SerializeField] private AvatarPaperDollController _Paperdoll;

    /// <summary>
    /// When true, back pops this screen with a 0.3 second fade instead of the base back handling.
    /// </summary>
    public bool PopBackToHome = false;

    /// <summary>
    /// Slot chosen by the last gear button click; PrepareForSegue copies it to the equip screen.
    /// </summary>
    private Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType _TypeSelected;
    private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll _currentAvatar;

    /// <summary>
    /// Fetches the avatar, configures the preview, draws the gear button images, then wires the
    /// buttons. Armor maps to Chest and Gauntlet maps to Gloves.
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();

        _currentAvatar = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();
        _Paperdoll.ConfigureAvatar(_currentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);

        UpdateGearButtonImages();

        _ChangeCharacterButton.onClick.AddListener(() =>
        {
            PushChangeCharacter();
        });

        _ColorsButton.onClick.AddListener(() =>
        {
            PushColors();
        });

        _EquipHead.onClick.AddListener(() =>
        {
        	// Set before PushEquipGear so the segue it starts passes this slot along.
        	_TypeSelected = Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Head;
            PushEquipGear();
        });

        _EquipArmor.onClick.AddListener(() =>
        {
        	_TypeSelected = Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Chest;
            PushEquipGear();
        });

        _EquipBelt.onClick.AddListener(() =>
        {
            _TypeSelected = Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Belt;
            PushEquipGear();
        });
        
        _EquipGauntlet.onClick.AddListener(() =>
        {
            _TypeSelected = Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Gloves;
            PushEquipGear();
        });
    }

	/// <summary>
	/// Writes the working paper doll to the profile and then, only for a logged-in account, asks
	/// for a profile sync by user id. After that it navigates back.
	/// </summary>
	public override void NavigationControllerBackPressed (Cyvavio.Core.UI.Navigation.NavigationController navigationController)
	{
        Cyvavio.ApplicationServices.ProfileService.SetAvatarPaperDoll(_currentAvatar);

        if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
            Cyvavio.ApplicationServices.AccountService.SyncProfileData(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserId);

        if (!PopBackToHome)
        {
            base.NavigationControllerBackPressed(navigationController);
        }
        else
        {
            // Used instead of the base back handling when PopBackToHome is set.
            NavigationController.NavigationController.PopViewController(Cyvavio.UI.SegueAnimationTransition.AnimationType.Fade, 0.3f);
        }
	}

    /// <summary>
    /// Only a ProfileAvatarEquip_ViewController destination is changed; it receives the slot from
    /// the last gear button click.
    /// </summary>
    public override void PrepareForSegue(Cyvavio.UI.NavigationSegue segue)
    {
        base.PrepareForSegue(segue);

        if (segue.DestinationViewController is ProfileAvatarEquip_ViewController)
        {
            ProfileAvatarEquip_ViewController viewController = segue.DestinationViewController as ProfileAvatarEquip_ViewController;
            viewController.bodyPartType = _TypeSelected;
        }
    }

    /// <summary>
    /// A head id of 0 means no head part is worn, so the head button shows the character's own
    /// image and hides the tint. For chest and belt, the image key is the part's image name plus a
    /// gender suffix. The tint adds "_highlight" to that key, such as name_male_highlight, and is
    /// colored with Colors[color1].
    /// </summary>
    private void UpdateGearButtonImages()
    {
      AvatarColorData colorData = new AvatarColorData();

      if (_currentAvatar.head == 0)
      {
        // Gender for the head comes from the preview's CurrentCharacter. Chest and belt use
        // SetBodyTypeSuffix instead, which looks the character up by _currentAvatar.character.
        string gender = "";
        if (_Paperdoll.CurrentCharacter.IsMale())
        {
          gender = "_male";
        }
        else
        {
          gender = "_female";
        }
        _HeadImg.SetSpriteFromKey("AvatarImages/" + _Paperdoll.CurrentCharacter.ImageName + gender, null);
        _HeadTintImg.gameObject.SetActive(false);
      }
      else
      {
        // A non-zero head id is looked up as a Head body part. Unlike chest and belt, its image
        // key gets no gender suffix.
        string imageName = AvatarData.GetAvatarBodyPart(Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Head, _currentAvatar.head).ImageName;
        _HeadImg.SetSpriteFromKey("AvatarImages/" + imageName, null);

        _HeadTintImg.SetSpriteFromKey("AvatarImages/" + imageName + "_highlight", null);
        // color1 indexes Colors directly; a value at or past its Count throws.
        _HeadTintImg.color = colorData.Colors[_currentAvatar.color1];
        _HeadTintImg.gameObject.SetActive(true);
      }
      
      // Looks up the chest part by the avatar's chest id, then adds "_male" or "_female".
      string upperBodyName = AvatarData.GetAvatarBodyPart(Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Chest, _currentAvatar.chest).ImageName;
      upperBodyName = SetBodyTypeSuffix(upperBodyName);
      _ArmorImg.SetSpriteFromKey("AvatarImages/" + upperBodyName, null);

      _ArmorTintImg.SetSpriteFromKey("AvatarImages/" + upperBodyName + "_highlight", null);
      _ArmorTintImg.color = colorData.Colors[_currentAvatar.color1];

      // The belt follows the same key rule as the chest.
      string lowerBodyName = AvatarData.GetAvatarBodyPart(Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Belt, _currentAvatar.belt).ImageName;
      lowerBodyName = SetBodyTypeSuffix(lowerBodyName);
      _BeltImg.SetSpriteFromKey("AvatarImages/" + lowerBodyName, null);


      _BeltTintImg.SetSpriteFromKey("AvatarImages/" + lowerBodyName + "_highlight", null);
      _BeltTintImg.color = colorData.Colors[_currentAvatar.color1];
    }
    
    private void PushChangeCharacter()
    {
    	// Each Push method starts a segue by its identifier string.
    	PerformSegueWithIdentifier ("AvatarSelect_Push");
    }

    private void PushColors()
    {
    	PerformSegueWithIdentifier ("AvatarColor_Push");
    }

    private void PushDailySpecial()
    {
    	PerformSegueWithIdentifier ("AvatarSpecial_Push");
    }

    private void PushEquipGear()
    {
    	PerformSegueWithIdentifier ("AvatarEquip_Push");
    }

    /// <summary>
    /// Returns the name with "_male" or "_female" appended, based on the character whose id is the
    /// avatar's character.
    /// </summary>
    private string SetBodyTypeSuffix(string imageName)
    {
        AvatarCharacter profileChar = AvatarData.GetAvatarCharacter(_currentAvatar.character);
        if (profileChar.IsMale())
        {
          return imageName + "_male";
        }
        else
        {
          return imageName + "_female";
        }
    }
}

// Cell for equipping an item for an avatar.
public class AvatarEquipListCell : ListViewCell
{
  public OverdriveImage itemImg;
    public OverdriveImage tintImg;
    public Button cellButton;
    
    public bool isSelected;

    public Sprite frameSprite;
    public Sprite selectedSprite;
    public OverdriveImage frameImage;

    /// <summary>
    /// Selected frame for the worn item, plain frame for the others.
    /// </summary>
    public void SetIsEquipped(bool equipped)
    {
        frameImage.sprite = equipped ? selectedSprite : frameSprite;
    }
}


// Cell Binding for equipping an item for an avatar.
public class AvatarEquipListCellBinding : ListViewCellBinding
{
  /// <summary>
  /// partType is cast to ushort and compared with this value; when they are equal, no gender suffix
  /// is added to body part keys.
  /// </summary>
  private const ushort HEAD_BODYTYPE = 0;

  /// <summary>
  /// Id of the item worn in this slot; the controller refreshes it after each change.
  /// </summary>
  public ushort playerItemId;
  /// <summary>
  /// Path of the worn cell, recorded during binding and read by the controller once layout
  /// completes.
  /// </summary>
  public IndexPath SelectedIndex = new IndexPath(0, 0);
  public Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType partType;
  /// <summary>
  /// Chooses the gender suffix for body part keys outside the head slot.
  /// </summary>
  public bool isMaleCharacter;

  public event System.Action<object, Cyvavio.UI.IndexPath> DidSelectItemCell;
  
  /// <summary>
  /// Items are either AvatarBodyPart or AvatarCharacter (the head list only). A part counts as worn
  /// when its Id equals playerItemId. A character counts as worn when it is the stored profile's
  /// character and the stored head is 0. Example: profile character 3 with head 0 marks the
  /// character cell with Id 3. Any other item type leaves imageKey empty and the frame unchanged.
  /// </summary>
  public override void OnBindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    object bodyPart = _DataSource.ObjectAtIndexPath(indexPath);
    if (bodyPart == null)
    {
      DAS.Error("AvatarEquipListCellBinding.OnBindListViewCell", "Failed to get avatar item at index.  Item is null.");
      return;
    }
    AvatarEquipListCell cell = listCell as AvatarEquipListCell;
    
	string imageKey = string.Empty;

	if(bodyPart is AvatarBodyPart)
	{
		DAS.Debug("AvatarEquipCellBind", "bodyPart is an AvatarBodyPart");
		imageKey = ((AvatarBodyPart)bodyPart).ImageName;
    // In the head list with no head worn, playerItemId is 0, so a part is marked only if its Id is
    // 0.
    if (((AvatarBodyPart)bodyPart).Id == playerItemId)
    {
		cell.SetIsEquipped (true);
    SelectedIndex = indexPath;
    }
    else
    {
		cell.SetIsEquipped (false); 
    }

      // Example: a chest part for a male character becomes name_male; a head part keeps its bare
      // name.
      if ((ushort)partType != HEAD_BODYTYPE)  // Only the head re-colors, and only the gender attribute is applied
      {
        if (isMaleCharacter)
        {
          imageKey += "_male";
        }
        else
        {
          imageKey += "_female";
        }
      }
	  
	  DAS.Debug("AvatarEquipCellBind", "Setting up Binding for Equip : " + imageKey);
	}
	else if(bodyPart is AvatarCharacter)
	{
		DAS.Debug("AvatarEquipCellBind", "bodyPart is an AvatarCharacter");
		imageKey = ((AvatarCharacter)bodyPart).ImageName;
		// Reads the stored profile, not the controller's working copy, so this check follows the
		// saved character and head.
		if(((AvatarCharacter)bodyPart).Id == Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData().character && Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData().head == 0)
    {
			cell.SetIsEquipped (true); 
      SelectedIndex = indexPath;
    }
		else
		{
			cell.SetIsEquipped (false); 
		}

      // Character images always get the gender suffix, also in the head list.
      if (((AvatarCharacter)bodyPart).IsMale())
      {
        imageKey += "_male";
      }
      else
      {
        imageKey += "_female";
      }
		DAS.Debug("AvatarEquipCellBind", "Setting up Binding for AvatarCharacter : " + imageKey);
	}
	
	  AvatarColorData colorData = new AvatarColorData();
	  
    cell.itemImg.SetSpriteFromKey("AvatarImages/" + imageKey, null);

    cell.tintImg.SetSpriteFromKey("AvatarImages/" + imageKey + "_highlight", null);
	// The tint is shown only when a "_highlight" resource exists for the key.
	cell.tintImg.gameObject.SetActive(ResourceCache.sInstance.DoesResourceObjectExist("AvatarImages/"+imageKey+"_highlight"));
  Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll currentAvatar = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();
    // The tint uses color1 from the stored profile, and it throws if that index is outside Colors.
    cell.tintImg.color = colorData.Colors[currentAvatar.color1];
	
    IndexPath indexPathRef = indexPath;  // Lambda expression wants a reference.
    // The click reports the bound item object itself, so the controller can branch on its type.
    cell.cellButton.onClick.AddListener(() =>
                                        {
                                          if (DidSelectItemCell != null)
                                          {
                                            DidSelectItemCell(bodyPart, indexPathRef);
                                          }
                                        });
  }
  
  /// <summary>
  /// Clears the listeners added in OnBindListViewCell before the cell is reused.
  /// </summary>
  public override void OnUnbindListViewCell(ListViewCell listCell, IndexPath indexPath)
  {
    AvatarEquipListCell cell = listCell as AvatarEquipListCell;
    cell.cellButton.onClick.RemoveAllListeners();
  }


}

// Datasource for an equipable item for an avatar. Head, armor, belt, etc.
public class AvatarEquipListDatasource : Cyvavio.Core.UI.DataSource
{
  public Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll Paperdoll;
	/// <summary>
	/// Slot filter; set by the controller before UpdateData.
	/// </summary>
	public Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType TypeId;
	/// <summary>
	/// For the head slot, only characters of this gender are added.
	/// </summary>
	public bool isMale;
	
	/// <summary>
	/// Holds AvatarBodyPart and AvatarCharacter objects, in the order the list shows them.
	/// </summary>
	private List<object> _AvailableItems = new List<object>();

	private Dictionary<AvatarBodyPartKey, AvatarBodyPart> _AvatarItemInventory = new Dictionary<AvatarBodyPartKey, AvatarBodyPart>();
	
	/// <summary>
	/// The list is rebuilt whenever the local profile's paper doll is updated.
	/// </summary>
	protected override void RegisterCallbacks()
	{
	  	  Cyvavio.ApplicationServices.ProfileService.OnLocalProfileAvatarPaperDollUpdated += UpdateData;
	}
	
	protected override void UnregisterCallbacks()
	{
	  	  Cyvavio.ApplicationServices.ProfileService.OnLocalProfileAvatarPaperDollUpdated -= UpdateData;
	}

  // In an ideal world, this controller would only know about the player's assets.
  // However, because PaperDoll && Profile data isn't currently stored in the backend, we need to check certain rules of the app from the front-end.
	public void UpdateData()
	{
		// Clears the list, adds every part of type TypeId in dictionary order, then for Head
		// appends the matching-gender characters. Example: 2 head parts and 3 characters, 2 of
		// them matching, give 4 items, parts at 0–1 and characters at 2–3.
		_AvatarItemInventory = AvatarData.GetAvatarBodyPart();
		_AvailableItems.Clear();

		foreach(KeyValuePair<AvatarBodyPartKey, AvatarBodyPart> entry in _AvatarItemInventory)
		{
			if(entry.Value.PartType == TypeId)
			{
				_AvailableItems.Add(entry.Value);
			}
		}

		if (TypeId == Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Head)  // Add in AvatarCharacter Type for the head Equip
		{
			List<AvatarCharacter> characterList = AvatarData.GetAvatarCharacterDict().Values.ToList();
			Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll paperDoll = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();

			for (int i = 0; i < characterList.Count; i++)
			{
				// Characters whose IsMale differs from isMale are left out.
				if (characterList[i].IsMale() == isMale)
				{
					_AvailableItems.Add(characterList[i]);
				}
			}
		}

		// Tells the list view to rebind with the new items.
		DataDidUpdate();
	}
	
	public override uint NumberOfItems(uint section)
	{
		// The section argument is ignored; there is a single section.
		return (uint)_AvailableItems.Count;
	}
	
	public override object ObjectAtIndexPath(IndexPath indexPath)
	{
		// An item index at or past Count throws ArgumentOutOfRangeException.
		return _AvailableItems[(int)indexPath.Item];
	}
}

/// <summary>
/// Gear list for one slot: configures the list's binding and data source from the slot and the worn
/// character, then applies taps to its working copy of the paper doll and to the preview.
/// </summary>
public class ProfileAvatarEquip_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
    [SerializeField] private Cyvavio.Core.UI.ListView _GearListView;

    [SerializeField] private AvatarPaperDollController _Paperdoll;
    /// <summary>
    /// Assigned by the detail screen's PrepareForSegue; it drives the title, the list filter and
    /// the slot that GetCurrentPlayerItemForSlot reads.
    /// </summary>
    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType bodyPartType;

    private AvatarBodyPart _SelectedPart;
    private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll _CurrentAvatar;

    private AvatarEquipListCellBinding _Binding;
    
    /// <summary>
    /// Sets the gender and slot on the binding and data source, and playerItemId on the binding,
    /// before calling UpdateData, so the cells bound afterward use them. Example: Chest gives the
    /// title "SELECT CHEST".
    /// </summary>
    protected override void WillTransitionIn()
    {
        _CurrentAvatar = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();
        AvatarCharacter profileCharacter = AvatarData.GetAvatarCharacter(_CurrentAvatar.character);

        _Binding = (AvatarEquipListCellBinding)_GearListView.CellBinding;
        _Binding.isMaleCharacter = profileCharacter.IsMale();

        AvatarEquipListDatasource dataSource = (AvatarEquipListDatasource)_GearListView.DataSource;
        dataSource.isMale = profileCharacter.IsMale();
        dataSource.TypeId = bodyPartType;

        _Binding.DidSelectItemCell += ReceivedDidSelectItemCell;
        
        Title = string.Format("SELECT {0}", bodyPartType.ToString().ToUpper());
        
        _Paperdoll.ConfigureAvatar(_CurrentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);
        dataSource.Paperdoll = _CurrentAvatar;

        // Must follow the _CurrentAvatar fetch above, because it reads the slot's id from it.
        _Binding.playerItemId = GetCurrentPlayerItemForSlot();
        _Binding.partType = bodyPartType;
        
        DAS.Event("ui.profile.customize.change_gear", bodyPartType.ToString(), new Dictionary<string, string> {
            {"$data",  _Binding.playerItemId.ToString()},
        });
        
        ((AvatarEquipListDatasource)_GearListView.DataSource).UpdateData();

		// Selection waits for layout, because SelectedIndex is set only while the worn cell is
		// bound.
		_GearListView.OnLayoutListView += HandleLayoutComplete;
  }

  private void HandleLayoutComplete()
  {
    _GearListView.SelectItemAtIndexPath(_Binding.SelectedIndex);
    _GearListView.ScrollToIndex(_Binding.SelectedIndex, 40f);
  }

	/// <summary>
	/// A character tap sets the character and head 0, so for the head slot playerItemId becomes 0.
	/// A part tap writes its Id into the slot field. Both then refresh playerItemId, reconfigure
	/// the preview and select the tapped path. This class keeps all changes in _CurrentAvatar.
	/// </summary>
	private void ReceivedDidSelectItemCell(object part, Cyvavio.UI.IndexPath path)
	{
    Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selecttiny);

    // The same binding object that WillTransitionIn stored in _Binding.
    AvatarEquipListCellBinding binding = (AvatarEquipListCellBinding)_GearListView.CellBinding;

		if (part is AvatarCharacter)
		{
			AvatarCharacter profileCharacter = ((AvatarCharacter)part);
			_CurrentAvatar.character = profileCharacter.Id;

			// Makes the character selection switch feel better, everyone gets a HXS.
			_CurrentAvatar.head = (ushort)0;
			
			DAS.Event("ui.profile.customize.change_character.select", profileCharacter.Id.ToString());

			// Keeps the binding's worn id in step with the change above for later rebinds.
			binding.playerItemId = GetCurrentPlayerItemForSlot();

			_Paperdoll.ConfigureAvatar(_CurrentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);
      _GearListView.SelectItemAtIndexPath(path);
		}
		else if (part is AvatarBodyPart)
		{
      _SelectedPart = (AvatarBodyPart)part;
      // Must run before playerItemId is refreshed, so the refresh reads the new id.
      UpdateProfileAvatar();

            binding.playerItemId = GetCurrentPlayerItemForSlot();

            DAS.Event("ui.profile.customize.change_gear.select", _SelectedPart.Name, new Dictionary<string, string>
            {
                {"$data",  binding.playerItemId.ToString()},
            });
            
            _Paperdoll.ConfigureAvatar(_CurrentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);
      _GearListView.SelectItemAtIndexPath(path);
		}
  }


    /// <summary>
    /// Copies the tapped part's Id into the field for bodyPartType; any other slot value leaves the
    /// avatar unchanged.
    /// </summary>
    private void UpdateProfileAvatar()
    {
      switch (bodyPartType)
      {
        case Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Head:
          _CurrentAvatar.head = _SelectedPart.Id;
          break;
        
        case Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Chest:
          _CurrentAvatar.chest = _SelectedPart.Id;
          break;

        case Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Gloves:
          _CurrentAvatar.gloves = _SelectedPart.Id;
          break;

        case Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Belt:
          _CurrentAvatar.belt = _SelectedPart.Id;
          break;
      }
    }
	
	  /// <summary>
	  /// Returns the worn id for bodyPartType, or 0 for a slot not listed; for the head, 0 means no
	  /// part is worn.
	  /// </summary>
	  private ushort GetCurrentPlayerItemForSlot()
  {
    ushort id = 0;
    
    // Set the current player item that we're already wearing for the same equippable slot.
    switch (bodyPartType)
    {
    	case Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Head:
    	  id = _CurrentAvatar.head;
    	  break;
    
    	case Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Chest:
    	  id = _CurrentAvatar.chest;
    	  break;

    	case Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Gloves:
    	  id = _CurrentAvatar.gloves;
    	  break;

    	case Cyvavio.DriveEngine.ExternalInterface.MetaGame.EAvatarBodyPartType.Belt:
    	  id = _CurrentAvatar.belt;
    	  break;
    }
    
    return id;
  }
}

// Allows the player to select and toggle between the male and female prefabs.

public class ProfileAvatarSelect_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
	private Cyvavio.DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll _currentAvatar;
	
	/// <summary>
	/// Two previews shown side by side, one configured with the first male character and one with
	/// the first female character in the list.
	/// </summary>
	[SerializeField] private AvatarPaperDollController _maleAvatar;
	private AvatarCharacter _male;
	
	[SerializeField] private AvatarPaperDollController _femaleAvatar;
	private AvatarCharacter _female;
	
	[SerializeField] Cyvavio.UI.OverdriveButton _maleButton;
	[SerializeField] Cyvavio.UI.OverdriveButton _femaleButton;

  /// <summary>
  /// Stored under HasSelectedCharacter when a character button is clicked.
  /// </summary>
  private const int UNITY_TRUE = 1;
	
	private List<AvatarCharacter> _AvailableCharacters = new List<AvatarCharacter>();
	
	/// <summary>
	/// Loads the characters and wires the buttons. The click handlers read _male and _female, which
	/// Start fills in.
	/// </summary>
	protected override void OnLoad() {
		base.OnLoad();
		
		_AvailableCharacters = AvatarData.GetAvatarCharacterDict().Values.ToList();
		
		_maleButton.onClick.AddListener(() => {
			_currentAvatar.character = _male.Id;
			ViewPush();
		});
		
		_femaleButton.onClick.AddListener(() => {
			_currentAvatar.character = _female.Id;
			ViewPush();
		});
	}
	
	/// <summary>
	/// Records and saves the HasSelectedCharacter pref before pushing the detail screen.
	/// </summary>
	void ViewPush()
  {
    CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasSelectedCharacter, UNITY_TRUE);
    CyvavioPrefs.Save();
		PerformSegueWithIdentifier("AvatarDetail_Push");
	}
  
  /// <summary>
  /// Scans the list from index 0 for the first male, then restarts at 0 for the first female.
  /// Example: [female A, male B] gives _male B after two steps and _female A after one. The list
  /// must hold at least one character of each gender, or the scan indexes past its end. If Start
  /// runs again, the already-found characters stop each loop at once.
  /// </summary>
  void Start()
  {
    _currentAvatar = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();
    
    // Cache off the current character as to not cause issues when
    // the male and female prefabs both draw at once.
    // This can cause a mix of properties at times.
    ushort preservedCharacterId = _currentAvatar.character;
    
    int characterCounter = 0;
    while (_male == null || !_male.IsMale()) {
      _male = _AvailableCharacters[characterCounter];
      characterCounter++;
    }
    // The character is switched before each ConfigureAvatar, so each preview draws its own
    // character.
    _currentAvatar.character = _male.Id;
    
    _maleAvatar.ConfigureAvatar(_currentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);
    // Only the male preview is flipped, and both previews hide all gear.
    _maleAvatar.Flip();
    _maleAvatar.HideAllGear();

    characterCounter = 0;
    while (_female == null || _female.IsMale()) {
      _female = _AvailableCharacters[characterCounter];
      characterCounter++;
    }
    _currentAvatar.character = _female.Id;
    
    _femaleAvatar.ConfigureAvatar(_currentAvatar, AvatarPaperDollController.AvatarRigType.FullBody);
    _femaleAvatar.HideAllGear();
    
    // Sets the current paper doll back to the original user character.
    _currentAvatar.character = preservedCharacterId;
  }
}

// Cell for choosing a character. Male or Female.
public class AvatarSelectCell : Cyvavio.Core.UI.ListViewCell
{
  public AvatarPaperDollController paperDoll;
  public Button cellButton;
  public GameObject equippedStateObject;

  /// <summary>
  /// Shows the equipped marker only while the cell is selected.
  /// </summary>
  public override void SetIsSelected(bool selected)
  {
    base.SetIsSelected(selected);
    if (selected)
    {
      equippedStateObject.SetActive(true);
    }
    else
    {
      equippedStateObject.SetActive(false);
    }
  }
}
