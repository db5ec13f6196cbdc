/*
 * A background view whose sprite, looked up by key, and whose tint can be replaced at runtime.
 * ResetToDefault restores a white tint and the global background sprite.
 */
using UnityEngine;

public class StaticBackground_ViewController : Cyvavio.Core.UI.Navigation.ViewController {
  private static readonly string DEFAULT_BG_IMAGE_KEY = "background/global-background";
  private static readonly Color DEFAULT_BG_COLOR = Color.white;

  [SerializeField]
  private OverdriveImage _BackgroundImage;

  public void SetImage(string key) {
    _BackgroundImage.SetSpriteFromKey(key, null);
  }

  public void SetColor(Color color) {
    _BackgroundImage.color = color;
  }

  public void ResetToDefault() {
    _BackgroundImage.color = DEFAULT_BG_COLOR;
    _BackgroundImage.SetSpriteFromKey(DEFAULT_BG_IMAGE_KEY, null);
  }
}
