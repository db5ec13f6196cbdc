/*
 * Holds the truck image, name text and avatar head used to show the current truck owner on the
 * pause view.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PauseViewTakeOverModule : View
{
  public OverdriveImage TruckImage;
  public Text CurrentTruckOwnerPlayerName;
  public AvatarPaperDollController CurrentTruckOwnerAvatarHead;
}
