/*
 * Holds the crown icon, name text and avatar head used to show the current king on the pause view.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PauseViewKOTHModule : View
{
  public OverdriveImage CrownIcon;
  public Text CurrentKingPlayerName;
  public AvatarPaperDollController CurrentKingAvatarHead;
}
