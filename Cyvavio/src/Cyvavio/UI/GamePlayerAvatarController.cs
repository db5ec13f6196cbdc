/*
 * Exposes the avatar cell assigned to this player list cell.
 */
using UnityEngine;

namespace Cyvavio.UI {
  public class GamePlayerAvatarController : MonoBehaviour, IPlayerListViewCell {

    public GamePlayerAvatarCell Avatar { get; set; }
  }
}
