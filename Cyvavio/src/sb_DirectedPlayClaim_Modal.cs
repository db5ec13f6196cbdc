/*
 * Claim modal whose button and coin card container the directed-play screen fills and wires up.
 */
using Cyvavio.Audio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;

public class sb_DirectedPlayClaim_Modal : ViewController
{
  public OverdriveButton ClaimOverlayButton;
  public ItemCard_View CoinCard;
  public Transform CoinCardContainer;
}
