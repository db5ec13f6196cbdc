/*
 * Fills a versus screen with one player card per match slot, split between a left and a right
 * column. Initialize builds the cards only once, guarded by _IsInitialized. Tournament or team
 * matches place slots by team ID and show the VS icon with its spacing. Other matches alternate
 * slots between the columns, hide the icon and use the narrower setting.
 */
using Cyvavio.MatchService;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class Versus_SubVC : Cyvavio.BaseBehaviour
{
  [SerializeField]
  private GameObject _LeftColumnGameObj;
  [SerializeField]
  private GameObject _RightColumnGameObj;
  [SerializeField]
  private GameObject _LeftPlayerPanelCardPrefab;
  [SerializeField]
  private GameObject _RightPlayerPanelCardPrefab;
  [SerializeField]
  private GameObject _VSIconImage;
  [SerializeField]
  private HorizontalLayoutGroup _HorizontalLayout;
  [SerializeField]
  private float _WithVSSpacing;
  [SerializeField]
  private float _WithoutVSSpacing;
  private bool _IsInitialized;

  public void Initialize()
  {
    if (this._IsInitialized)
      return;
    this.SetupPlayers();
    this._IsInitialized = true;
  }

  private void SetupPlayers()
  {
    // The slots come from a newly constructed Match rather than from a passed-in one.
    Match match = new Match();
    var slots = match.Slots;
    if (match.IsTournament || match.IsTeamsEnabled)
    {
      for (int index = 0; index < slots.Count; ++index)
      {
        // Team ID 0 goes to the left column and any other ID to the right. The flag passed to the
        // card is true exactly for left-side cards.
        GameObject original = slots[index].TeamID != 0U ? this._RightPlayerPanelCardPrefab : this._LeftPlayerPanelCardPrefab;
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original, (slots[index].TeamID != 0U ? this._RightColumnGameObj : this._LeftColumnGameObj).transform, false);
        gameObject.GetComponent<PlayerPanelCardView>().Initialize(slots[index], slots[index].TeamID == 0U);
      }
      this._VSIconImage.SetActive(true);
      this._HorizontalLayout.spacing = this._WithVSSpacing;
    }
    else
    {
      for (int index = 0; index < slots.Count; ++index)
      {
        // Even indexes go left and odd indexes go right, so slots 0 and 2 are left and slots 1 and
        // 3 are right. The flag is true for the left ones.
        GameObject original = index % 2 != 0 ? this._RightPlayerPanelCardPrefab : this._LeftPlayerPanelCardPrefab;
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original, (index % 2 != 0 ? this._RightColumnGameObj : this._LeftColumnGameObj).transform, false);
        gameObject.GetComponent<PlayerPanelCardView>().Initialize(slots[index], index % 2 == 0);
      }
      this._VSIconImage.SetActive(false);
      this._HorizontalLayout.spacing = this._WithoutVSSpacing;
    }
  }
}
