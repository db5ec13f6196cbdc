/*
 * A single home promo carousel slide with an image, a localized title and description, and one
 * button. A click plays a small select sound and forwards to whichever callback the owning view
 * has assigned. SetLink clears all button listeners before adding its own, while SetItemUnlock
 * only adds one. So the order of these calls decides which click actions remain.
 */
using Cyvavio.Audio;
using Cyvavio.AudioMetaData;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class HomePromoSubView : View {
  public string Id { get; private set; }

  [SerializeField]
  private OverdriveImage _PromoImage;
  [SerializeField]
  private OverdriveButton _PromoButton;
  [SerializeField]
  private OverdriveText _PromoTitle;
  [SerializeField]
  private OverdriveText _PromoDescription;

  public Action<string, string> OnPromoButtonClicked;
  public Action<uint> OnItemUnlockClicked;

  public void SetButtonEnabled(bool isEnabled) {
    _PromoButton.interactable = isEnabled;
  }

  /// <summary>
  /// Title and description tolerate an unassigned text field. The image and button setters do not
  /// check for null.
  /// </summary>
  public void SetTitle(string key) {
    if (_PromoTitle != null) {
      _PromoTitle.text = Localization.Get(key);
    }
  }

  public void SetDescription(string key) {
    if (_PromoDescription != null) {
      _PromoDescription.text = Localization.Get(key);
    }
  }

  public void SetImageKey(string key) {
    _PromoImage.SetSpriteFromKey(key, null);
  }

  public void SetImageFromSprite(Sprite sprite) {
    _PromoImage.sprite = sprite;
  }

  public void SetId(string id) {
    Id = id;
  }

  public void SetLink(string link) {
    // Clearing here also drops any listener added earlier by SetItemUnlock. An empty link leaves
    // the button with no click action, but a null link still gets a listener that forwards null.
    _PromoButton.onClick.RemoveAllListeners();

    if (link == string.Empty) {
      return;
    }
    // link is captured now, but Id is read at click time.
    _PromoButton.onClick.AddListener(() => {
      GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);

      if (OnPromoButtonClicked != null) {
        OnPromoButtonClicked(Id, link);
      }
    });
  }

  /// <summary>
  /// Adds on top of any existing listeners without clearing them.
  /// </summary>
  public void SetItemUnlock(uint itemId) {
    _PromoButton.onClick.AddListener(() => {
      GameAudioClient.PostUIEvent(GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);

      if (OnItemUnlockClicked != null) {
        OnItemUnlockClicked(itemId);
      }
    });
  }
}
