/*
 * Holds references to a claim button and to a coin item card and its container.
 */
using Cyvavio.UI;
using Cyvavio;
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
public class DirectedPlayClaimOverlay_VC : ViewController {
  public OverdriveButton ClaimOverlayButton;
  public ItemCard_View CoinCard;
  public Transform CoinCardContainer;
}
