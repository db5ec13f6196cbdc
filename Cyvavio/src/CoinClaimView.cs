/*
 * Exposes the claim overlay button and coin card container for directed-task claims.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;

public class CoinClaimView : View {

  public OverdriveButton ClaimOverlayButton;
  public ItemCard_View CoinCard;
  public Transform CoinCardContainer;

}
