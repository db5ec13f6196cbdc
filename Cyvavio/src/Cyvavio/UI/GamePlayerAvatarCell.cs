/*
 * Shows one player in a slot, either as a commander sprite or as a configured paper-doll avatar,
 * activating one child and hiding the other. GamePlayerData and PlayerData feed PlayerId, which
 * looks the player up. PlayerId then either goes through CommanderId to the CommanderType setter,
 * or sets Avatar and the name field. AvatarRigType, _IsReversed and PlayerNameTextField are read
 * when each setter runs, so they must be set before any data arrives.
 */
using UnityEngine;
using Cyvavio.Core.Utilities;
using UnityEngine.UI;

namespace Cyvavio.UI {
  public class GamePlayerAvatarCell : BaseBehaviour {
    [SerializeField]
    private AvatarPaperDollController _PlayerAvatar;
    [SerializeField]
    private OverdriveImage _CommanderImage;
    [SerializeField]
    public Text PlayerNameTextField;
    [SerializeField]
    private Color _PlayerNameColor;
    [SerializeField]
    public bool _IsReversed;
    [SerializeField]
    public AvatarPaperDollController.AvatarRigType AvatarRigType = AvatarPaperDollController.AvatarRigType.Torso;
    /// <summary>
    /// Compared against the upper-cased player name, so "guest" or "Guest" also get the localized
    /// guest label.
    /// </summary>
    private static readonly string DEFAULT_GUEST_USERNAME = "GUEST";

    public CommanderType CommanderType {
      set {
        string spriteKey = null;
        string placeholderKey = null;

        // Picks the image and placeholder keys that match the rig size; an unlisted rig type
        // leaves both keys null.
        switch (AvatarRigType) {
        case AvatarPaperDollController.AvatarRigType.FullBody:
          spriteKey = value.FullBodyImageResourceKey;
          placeholderKey = value.FullBodyPlaceholderResourceKey;
          break;
        case AvatarPaperDollController.AvatarRigType.Head:
          spriteKey = value.HeadImageResourceKey;
          placeholderKey = value.HeadPlaceholderResourceKey;
          break;
        case AvatarPaperDollController.AvatarRigType.Torso:
          spriteKey = value.TorsoLargeImageResourceKey;
          placeholderKey = value.TorsoLargePlaceholderResourceKey;
          break;
        default:
          break;
        }

        _PlayerAvatar.gameObject.SetActive(false);
        _CommanderImage.SetSpriteFromKey(spriteKey, placeholderKey);
        _CommanderImage.gameObject.SetActive(true);
        // Mirrors the commander image only when reversed; x is set to -1 and nothing in this class
        // sets it back.
        if (_IsReversed) {
          Vector3 scale = _CommanderImage.gameObject.transform.AsRectTransform().localScale;
          scale.x = -1;
          _CommanderImage.gameObject.transform.AsRectTransform().localScale = scale;
        }
        if (PlayerNameTextField != null) {
          PlayerNameTextField.text = value.Name;
        }
      }
    }

    public uint CommanderId {
     set {
        CommanderType type = global::CommanderType.GetCommanderType(value);
        CommanderType = type;
      }
    }

    public void SetAlpha(float alpha) {
      // Only the visible child is faded; the hidden one keeps its previous alpha.
      if (_CommanderImage.gameObject.activeSelf) {
        Color c = _CommanderImage.color;
        c.a = alpha;
        _CommanderImage.color = c;
      }
      if (_PlayerAvatar.gameObject.activeSelf) {
        _PlayerAvatar.SetAlpha(alpha);
      }
    }

    public DriveEngine.ExternalInterface.MetaGame.AvatarPaperDoll Avatar {
      set {
        _CommanderImage.gameObject.SetActive(false);
        _PlayerAvatar.ConfigureAvatar(value, AvatarRigType);
        _PlayerAvatar.gameObject.SetActive(true);
        // The paper doll is mirrored in the opposite case to the commander image: it flips when
        // _IsReversed is false.
        if (!_IsReversed) {
          Vector3 scale = _PlayerAvatar.gameObject.transform.AsRectTransform().localScale;
          scale.x = -1;
          _PlayerAvatar.gameObject.transform.AsRectTransform().localScale = scale;
        }
      }
    }

    public byte PlayerId {
      set {
        // A commander id takes precedence: if one exists, the player's own avatar and name are not
        // shown.
        uint? commanderId = Cyvavio.ApplicationServices.PlayerService.getCommanderId(value);
        // Set Commander Type
        if (commanderId != null) {
          CommanderId = (uint)commanderId;
        }
        else {
          // With no player record, name stays empty and the text field is cleared, while the
          // avatar keeps what it showed before.
          string name = string.Empty;
          // Set Player Avatar
          PlayerData playerData = Cyvavio.ApplicationServices.PlayerService.GetPlayer(value);
          if (playerData != null) {
            Avatar = playerData.avatarPaperDoll;
            name = playerData.PlayerName;
          }
          // Set Name
          if (PlayerNameTextField != null) {
            if (name.ToUpper() == DEFAULT_GUEST_USERNAME) {
              PlayerNameTextField.text = Localization.Get("username.guest");
            }
            else {
              PlayerNameTextField.text = name;
            }
          }
        }
      }
    }

    public PlayerData PlayerData {
      set {
        PlayerId = value.GamePlayerId;
      }
    }

    public GamePlayerData GamePlayerData {
      set {
        // Set Avatar
        if (value.EmptySlot) {
          _PlayerAvatar.gameObject.SetActive(false);
        }
        else {
          PlayerId = value.GamePlayerId;
        }
      }
    }
  }
}
