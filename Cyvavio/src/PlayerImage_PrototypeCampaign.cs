/*
 * Fills a UI slot that shows one participant: name, optional small vehicle image, background
 * platter colour, result rank, and either an avatar view or a commander portrait. Three
 * InitializeImage overloads take a lobby GamePlayerData, a bare CommanderType, or a single-player
 * PlayerData. Each one first fills any serialized reference left empty from child components, then
 * sets the name and visibility, and ends with SetIsCommander and SetTextColor. The playerData kept
 * by the lobby overload is read later by SetFacing to swap the vehicle sprite and by the slot
 * colouring. SetFacing mirrors the slot around its vertical axis, and SetOpacity fades it through
 * the CanvasGroup found during initialisation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Bridge;

public class PlayerImage_PrototypeCampaign : BaseBehaviour
{
    //commanders are important
    [SerializeField] private slotType _slotType;
    public enum slotType { FULLBODY, TORSO, HEAD };
    //three types of displaying commanders

    //the user name text
    [SerializeField]
    private Text _PlayerName;
    /// <summary>
    /// Every assigned name is upper-cased before reaching the Text; the setter dereferences
    /// _PlayerName, so callers check it for null first.
    /// </summary>
    public string PlayerName { set { _PlayerName.text = value.ToUpper(); } }

    [SerializeField]
    private PlaceText resultRank;

    //the object in heirarchy which holds the player avatar
    [SerializeField]
    private GameObject _playerAvatarView;

    //the platter underneath the player name
    [SerializeField]
    private OverdriveImage _BackgroundImage;

    //small car image
    [SerializeField]
    private OverdriveImage _vehicleImage;

    //commander if applicable
    public OverdriveImage commanderAvatarImage;

    //this is the game ID
    public byte GamePlayerId = 0;


    //call this when used in MP lobby
    public void InitializeImage(GamePlayerData incomingData)
    {
        // A null argument returns early after logging, leaving every field as it was.
        if (incomingData == null)
        {
            Debug.LogError("Incoming GamePlayerData is NULL, can't initialize PlayerImage. BAD!");
            return;
        }

        // Stored for SetFacing and HACK_SetPlayerSlotColor, which read vehicle and colour data
        // from it after initialisation ends.
        playerData = incomingData;
        canvasGroup = GetComponent<CanvasGroup>();

        //load the background image if it's not set yet
        if (_BackgroundImage == null && GetComponentInChildren<Mask>() != null)
        {
            // The Mask's object is taken as the background platter; if it carries no
            // OverdriveImage, _BackgroundImage stays null and SetBackgroundColor does nothing.
            GameObject MaskPlatter = GetComponentInChildren<Mask>().gameObject;
            if (MaskPlatter != null)
            {
                _BackgroundImage = MaskPlatter.GetComponent<OverdriveImage>();
            }
        }


        if (_playerAvatarView == null)
        {
            // This overload looks for an AvatarPaperDollController child, while the other two look
            // for an AvatarController.
            _playerAvatarView = GetComponentInChildren<AvatarPaperDollController>().gameObject;
        }

        //hide carAvatarView for now
        if (_playerAvatarView != null)
        {
            // Hidden here; SetIsCommander at the end turns it back on for a player who is not a
            // commander.
            _playerAvatarView.SetActive(false);
        }

        //load the player name text if it's not set yet
        if (_PlayerName == null)
        {
            // Falls back to the first Text found among the children.
            _PlayerName = GetComponentInChildren<Text>();
        }

        if (playerData.Vehicle != null && _vehicleImage != null)
        {
           // Starts with the left-facing small image, which matches the initial _isRight value of
           // false that SetFacing compares against.
           _vehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(playerData.Vehicle.ModelId, VehicleImageType.Left, VehicleImageSize.Small), null);
        }

        //load the name
        if (_PlayerName != null)
        {
            PlayerName = Cyvavio.ApplicationServices.PlayerService.GetPlayerName(playerData.GamePlayerId).ToUpper();
        }

        //load the game ID
        GamePlayerId = playerData.GamePlayerId;

        //load information about commander
        if (playerData.IsCommander())
        {
            if (commanderAvatarImage != null)
            {
                string key = GetCommanderImageResourceKey(playerData);
                string placeholderKey = GetCommanderPlaceholderResourceKey(playerData);
                commanderAvatarImage.SetSpriteFromKey(key, placeholderKey);
                // The commander image starts hidden even after its sprite is requested;
                // SetIsCommander below shows it again for a commander, so that call must stay
                // after this block.
                commanderAvatarImage.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogWarning("No CommanderImage to load sprite to.");
            }
        }

        if (resultRank != null)
        {
            // The rank is cast to int for PlaceText.
            resultRank.SetPlace((int) playerData.Result.Rank);
        }


        SetIsCommander(playerData.IsCommander());
        SetTextColor(_TextColor);
        // Only this overload colours the platter, since only it has player data for
        // ColorHelper.PlayerColor.
        HACK_SetPlayerSlotColor();
    }

    public void InitializeImage(CommanderType commander)
    {
        if (commander == null)
        {
            Debug.LogError("Never heard of that Commander, what crew does NULL race with?");
            return;
        }

        // Cleared so that SetFacing does not swap vehicle sprites using a previous lobby player's
        // data; the vehicle image is hidden below in any case.
        playerData = null;
        canvasGroup = GetComponent<CanvasGroup>();

        //load the background image if it's not set yet
        if (_BackgroundImage == null && GetComponentInChildren<Mask>() != null)
        {
            GameObject MaskPlatter = GetComponentInChildren<Mask>().gameObject;
            if (MaskPlatter != null)
            {
                _BackgroundImage = MaskPlatter.GetComponent<OverdriveImage>();
            }
        }


        if (_playerAvatarView == null)
        {
            _playerAvatarView = GetComponentInChildren<AvatarController>().gameObject;
        }

        //load the player name text if it's not set yet
        if (_PlayerName == null)
        {
            _PlayerName = GetComponentInChildren<Text>();
        }

        //hide the car image
        if (_vehicleImage != null)
        {
            _vehicleImage.gameObject.SetActive(false);
        }

        //load the name
        if (_PlayerName != null)
        {
            // Uses the commander's name; the setter upper-cases it.
            PlayerName = commander.Name;
        }

        //load information about commander
        {
            // Uses Unity's implicit bool test, which is false for a missing or destroyed image.
            if (commanderAvatarImage)
            {
              string key = GetCommanderImageResourceKey(commander);
              string placeholderKey = GetCommanderPlaceholderResourceKey(commander);
              commanderAvatarImage.SetSpriteFromKey(key, placeholderKey);
            }
            else
            {
                Debug.LogWarning("No CommanderImage to load sprite to.");
            }
        }

        // A commander slot always shows the commander image and hides the avatar view.
        SetIsCommander(true);
        SetTextColor(_TextColor);
    }

    //call this for single player
    public void InitializeImage(PlayerData incomingData)
    {
        // Unlike the other overloads, this one does not assign playerData, so any earlier lobby
        // value remains for SetFacing.
        if (incomingData == null)
        {
            Debug.LogError("Incoming PlayerData is NULL, can't initialize PlayerImage. BAD!");
            return;
        }

        canvasGroup = GetComponent<CanvasGroup>();

        //load the background image if it's not set yet
        if (_BackgroundImage == null && GetComponentInChildren<Mask>() != null) 
        {
            GameObject MaskPlatter = GetComponentInChildren<Mask>().gameObject;
            if (MaskPlatter != null) 
            {
                _BackgroundImage = MaskPlatter.GetComponent<OverdriveImage>();
            }
        }

        //load the playerAvatar view if it's not set
        if (_playerAvatarView == null)
        {
            _playerAvatarView = GetComponentInChildren<AvatarController>().gameObject;
        }

        //hide carAvatarView for now
        if (_playerAvatarView != null)
        {
            _playerAvatarView.SetActive(false);
        }

        //load the player name text if it's not set yet
        if (_PlayerName == null)
        {
            _PlayerName = GetComponentInChildren<Text>();
        }

        //hide the vehicle image
        if (_vehicleImage != null)
        {
            _vehicleImage.gameObject.SetActive(false);
        }

        //load the player name
        if (_PlayerName != null)
        {
            PlayerName = incomingData.PlayerName;
        }

        //load the game ID
        GamePlayerId = incomingData.GamePlayerId;

        // Single player never shows a commander, so this call reactivates the avatar view hidden
        // above.
        SetIsCommander(false);
        SetTextColor(_TextColor);
    }


    //used when waitingForPlayersScreen
    public void SetIsCommander(bool isCommander)
    {
        // When both references exist, exactly one view ends up active: the avatar view for a
        // non-commander, the commander image for a commander.
        if (_playerAvatarView != null)
        {
            _playerAvatarView.SetActive(!isCommander);
        }

        if (commanderAvatarImage != null)
        {
            commanderAvatarImage.gameObject.SetActive(isCommander);
        }
    }


    private string GetCommanderImageResourceKey(GamePlayerData playerD)
    {
        // Logs an error and returns an empty key when there is no player data.
        if (playerD == null)
        {
            Debug.LogError("No PlayerData for CommanderImage");
            return string.Empty;
        }

        string key = string.Empty;

        // Example: a HEAD slot returns the commander's HeadImageResourceKey. The default branch,
        // reached only by values outside the three enum members, falls back to the large torso
        // key.
        switch (_slotType)
        {
            case slotType.FULLBODY:
                key += playerD.GetCommander().FullBodyImageResourceKey;
                break;
            case slotType.HEAD:
                key += playerD.GetCommander().HeadImageResourceKey;
                break;
            case slotType.TORSO:
                key += playerD.GetCommander().TorsoLargeImageResourceKey;
                break;
            default:
                key += playerD.GetCommander().TorsoLargeImageResourceKey;
                break;
        }

        return key;
    }


    private string GetCommanderPlaceholderResourceKey(GamePlayerData playerD)
    {
        if (playerD == null)
        {
            Debug.LogError("No PlayerData for CommanderImage");
            return string.Empty;
        }

        string key = string.Empty;

        // Makes the same slot-type choice as the image key but returns the matching placeholder
        // key passed to SetSpriteFromKey.
        switch (_slotType)
        {
            case slotType.FULLBODY:
                key += playerD.GetCommander().FullBodyPlaceholderResourceKey;
                break;
            case slotType.HEAD:
                key += playerD.GetCommander().HeadPlaceholderResourceKey;
                break;
            case slotType.TORSO:
                key += playerD.GetCommander().TorsoLargePlaceholderResourceKey;
                break;
            default:
                key += playerD.GetCommander().TorsoLargePlaceholderResourceKey;
                break;
        }

        return key;
    }

    /// <summary>
    /// Has no null check, so a null comm throws; the CommanderType overload of InitializeImage
    /// rejects null before calling it.
    /// </summary>
    private string GetCommanderImageResourceKey(CommanderType comm)
    {
        string key = string.Empty;

        switch (_slotType)
        {
            case slotType.FULLBODY:
                key += comm.FullBodyImageResourceKey;
                break;
            case slotType.HEAD:
                key += comm.HeadImageResourceKey;
                break;
            case slotType.TORSO:
                key += comm.TorsoLargeImageResourceKey;
                break;
            default:
                key += comm.TorsoLargeImageResourceKey;
                break;
        }

        return key;
    }


    private string GetCommanderPlaceholderResourceKey(CommanderType comm)
    {
        string key = string.Empty;

        switch (_slotType)
        {
            case slotType.FULLBODY:
                key += comm.FullBodyPlaceholderResourceKey;
                break;
            case slotType.HEAD:
                key += comm.HeadPlaceholderResourceKey;
                break;
            case slotType.TORSO:
                key += comm.TorsoLargePlaceholderResourceKey;
                break;
            default:
                key += comm.TorsoLargePlaceholderResourceKey;
                break;
        }

        return key;
    }

    private void HACK_SetPlayerSlotColor() 
    {
        // Picks the slot colour from the stored playerData; its one call comes from the lobby
        // overload after playerData is set.
        SetBackgroundColor(ColorHelper.PlayerColor(playerData));
    }

    public void SetBackgroundColor(Color color) 
    {
        if (_BackgroundImage != null) {
            _BackgroundImage.color = color;
        }
    }

    public void SetTextColor(Color color) 
    {
        if (_PlayerName != null)
        {
            // An empty name is replaced with the literal "DRIVER" before the colour is applied.
            if (_PlayerName.text == string.Empty)
            {
                PlayerName = "DRIVER";
            }

            _PlayerName.color = color;
            // Remembered so that a later initialisation, which passes _TextColor back in,
            // reapplies the last colour instead of the inspector default.
            _TextColor = color;
        }
    }

    [SerializeField]
    private Color _TextColor = Color.white;

    /// <summary>
    /// Facing last applied by SetFacing, where false is the initial left-facing state.
    /// </summary>
    private bool _isRight = false;
    //attempt to set facing, note vehicleImages don't flip
    public void SetFacing(bool isRight) {
        //only bother with it if the facing changes
        if (isRight != _isRight) 
        {
            // Rotating 180 degrees about Y mirrors the whole slot, including all of its children.
            gameObject.transform.Rotate(Vector3.up, 180);

            //if we have a name text transform, flip it too
            if (_PlayerName != null) 
            {
                // Rotating the name back cancels the parent's mirror so the text does not read
                // reversed.
                _PlayerName.transform.Rotate(Vector3.up, 180);

                if (playerData != null && playerData.Vehicle != null && _vehicleImage != null)
                {
                    string key;
                    if (isRight)
                    {
                        // The vehicle image is also rotated back, and it gets the sprite facing
                        // the new way instead; turning right, for example, loads
                        // VehicleImageType.Right.
                        key = MetaGameServices.GetVehicleImageResourceKey(playerData.Vehicle.ModelId, VehicleImageType.Right, VehicleImageSize.Small);
                    }
                    else
                    {
                        key = MetaGameServices.GetVehicleImageResourceKey(playerData.Vehicle.ModelId, VehicleImageType.Left, VehicleImageSize.Small);
                    }
                    _vehicleImage.SetSpriteFromKey(key, null);
                    _vehicleImage.transform.Rotate(Vector3.up, 180);
                }

                _isRight = isRight;
            }
        }
    }

    public GamePlayerData playerData;
    /// <summary>
    /// Set by GetComponent in each InitializeImage overload; SetOpacity only logs a warning while
    /// it is null.
    /// </summary>
    public CanvasGroup canvasGroup;

    public void SetOpacity(float newAlpha) {
        if (canvasGroup != null) {
            canvasGroup.alpha = newAlpha; //fade to 1 means visible
        } else {
            Debug.LogWarning("No Canvas Group present, can not set alpha.");
        }

    }
}
