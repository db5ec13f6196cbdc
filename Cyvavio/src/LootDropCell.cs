/*
 * One loot-drop slot on a results screen: a SetupCell overload chooses whether the slot shows a
 * loot-box image or an upgrade card, and PrepCellForTransitionIn hides the star, the loot
 * container and the collect button. A caller then passes one DOTween Sequence to
 * CellTransitionInStar, CellTransitionStarToBox and CellTransitionShowCollectButtons in that
 * order, and each appends its steps. The container is left at scale 0 by the first call and grown
 * by the second. The last step sets hasFinishedAnimating, which gates the click handler registered
 * in OnLoad.
 */
using System;
using Cyvavio.Audio;
using Cyvavio.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LootDropCell : Cyvavio.Core.UI.Navigation.View
{
  [SerializeField]
  private OverdriveImage _CollectButtonImage;

  [SerializeField]
  private Sprite _ButtonSprite;

  [SerializeField]
  private Sprite _ButtonPressedSprite;

  public CanvasGroup cellCg;
  public OverdriveButton cellButton;
  public OverdriveImage lootGlowImage;
  public OverdriveImage lootBoxImage;
  public OverdriveImage starBgImage;
  public OverdriveImage starImage;
  public OverdriveImage collectButtonImage;

  // Collect Progress
  public CanvasGroup buttonCanvasGroup;
  /// <summary>
  /// When false, CellTransitionShowCollectButtons appends nothing, so nothing in this class sets
  /// hasFinishedAnimating or re-enables the button.
  /// </summary>
  public bool shouldShowCollectButton;

  public bool hasEarnedStarThisMatch;

  public bool hasPreviouslyEarnedLoot;

  /// <summary>
  /// Clicks are ignored until this is true; within this class only the collect-button fade callback
  /// sets it.
  /// </summary>
  public bool hasFinishedAnimating;

  public LootDropCellState State;

  /// <summary>
  /// Picks the star sound in TriggerStarSound; only 1, 2 or 3 play anything.
  /// </summary>
  public int starNum;

  //Prize Chest
  public UpgradeCard upgradeCard;

  public RectTransform lootContainer;
  public LootDropListViewCell LootCell;

  protected override void OnLoad()
  {
    base.OnLoad();
    cellButton.onClick.AddListener(() =>
                                   {
                                     // Clicks arriving while the intro sequence is still running
                                     // play no sound and leave the button group visible.
                                     if (!hasFinishedAnimating)
                                     {
                                       return;
                                     }

                                     GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectprimary);

                                     DAS.Info("LootDropCell", "Loot Drop Cell Clicked");

                                     buttonCanvasGroup.gameObject.SetActive(false);
                                   });

    // Press and release swap the serialized _CollectButtonImage sprite, which is a separate field
    // from the public collectButtonImage.
    cellButton.onPress.AddListener(() => { _CollectButtonImage.sprite = _ButtonPressedSprite; });
    cellButton.onRelease.AddListener(() => { _CollectButtonImage.sprite = _ButtonSprite; });
  }

  public void SetupCell()
  {
    DAS.Debug("LootDropCell.SetupCell", "Loot Drop Cell Setup Called");
    lootBoxImage.gameObject.SetActive(true);
    upgradeCard.gameObject.SetActive(false);
    // Re-enables the button that PrepCellForTransitionIn turns off.
    cellButton.interactable = true;

  }



  public void SetupCell(GameItem item)
  {
    lootBoxImage.gameObject.SetActive(true);
    upgradeCard.gameObject.SetActive(false);
    cellButton.interactable = true;

    lootBoxImage.SetSpriteFromKey(ImageLoaderHelper.GetItemImageResourceKey(item, ItemImageSize.Medium), null);
  }

  public void SetupCell(GameUpgradeGen2 upgrade)
  {
    lootBoxImage.gameObject.SetActive(false);
    upgradeCard.gameObject.SetActive(true);

    // Reads index 0 of EligibleVehicles, so the upgrade needs at least one eligible vehicle.
    upgradeCard.SetUpgradeImages(upgrade, upgrade.EligibleVehicles[0], String.Empty);
    cellButton.interactable = true;
  }

  private void TriggerStarSound()
  {
    if (starNum == 1)
    {
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Star1Earned);
    }
    else if (starNum == 2)
    {
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Star2Earned);
    }
    else if (starNum == 3)
    {
      GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Star3Earned);
    }
  }

  public void PrepCellForTransitionIn()
  {
    // Zero scale lets CellTransitionInStar grow the star from nothing.
    starImage.transform.localScale = new Vector3(0, 0, 0);
    starImage.gameObject.SetActive(false);

    starBgImage.gameObject.SetActive(true);

    lootContainer.gameObject.SetActive(false);

    buttonCanvasGroup.alpha = 0;
    buttonCanvasGroup.interactable = false;
    // Both the button group and the cell button stay disabled until the collect-button fade
    // completes.
    cellButton.interactable = false;
  }

  public void CellTransitionInStar(Sequence _seq)
  {
    if (_seq == null)
    {
      return;
    }

    if (hasEarnedStarThisMatch)
    {
      // Resetting the scale here makes the star grow from zero even if an earlier run left it at
      // full size.
      starImage.transform.localScale = new Vector3(0, 0, 0);
      starImage.gameObject.SetActive(true);
      // The sound fires when the sequence reaches this point, just before the star grows.
      _seq.AppendCallback(() => { TriggerStarSound(); });
      _seq.Append(starImage.transform.DOScale(1, 0.25f).SetEase(Ease.InCubic));
      // Join runs the spin alongside the scale tween: 720 degrees is two turns in 0.25 s, and
      // FastBeyond360 keeps the full angle instead of taking the shortest path to 0.
      _seq.Join(starImage.transform.DORotate(new Vector3(0, 0, 720), 0.25f, RotateMode.FastBeyond360)
                  .SetEase(Ease.OutCubic));
      _seq.AppendCallback(() => { });
    }

    // Begin transitioning loot container open
    lootContainer.transform.localScale = new Vector3(0, 0, 0);
    // The container is active but invisible at scale 0 until CellTransitionStarToBox grows it.
    lootContainer.gameObject.SetActive(true);
  }

  public void CellTransitionShowCollectButtons(Sequence _seq)
  {
    if (shouldShowCollectButton)
    {
      // The flags in the callback change only after this 0.2 s fade has finished.
      _seq.Append(buttonCanvasGroup.DOFade(1, 0.2f).SetEase(Ease.InCubic));
      _seq.AppendCallback(() =>
                          {
                            hasFinishedAnimating = true;
                            buttonCanvasGroup.interactable = true;
                            cellButton.interactable = true;
                          });

    }
  }

  /// <summary>
  /// The star gives way to the loot box: an earned star shrinks away while the loot container,
  /// set up at scale 0 by CellTransitionInStar, grows to full size. A null sequence does nothing.
  /// </summary>
  public void CellTransitionStarToBox(Sequence _seq)
  {
    if (_seq == null)
    {
      return;
    }
    if (hasEarnedStarThisMatch)
    {
      // Append is sequential, so the star fully shrinks before the box starts growing.
      _seq.Append(starImage.transform.DOScale(0, 0.25f).SetEase(Ease.InCubic));
    }
    _seq.Append(lootContainer.transform.DOScale(1, 0.25f).SetEase(Ease.OutCubic));
  }

  protected override void OnUnload()
  {
    // Clears the onClick listener added in OnLoad.
    cellButton.onClick.RemoveAllListeners();
  }

}
