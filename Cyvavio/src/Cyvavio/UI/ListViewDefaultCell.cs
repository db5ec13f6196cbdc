// The plain list cell that the developer lists (the sound board, the item list) bind: a title, a
// background that shows whether the cell is selected, a button over the whole cell and an optional
// thumbnail.
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;

namespace Cyvavio.UI
{
  public class ListViewDefaultCell : ListViewCell
  {
    [SerializeField]
    private Text _TitleText;

    [SerializeField]
    private Image _BackgroundImage;

    [SerializeField]
    private Button _CellButton;

    [SerializeField]
    private Image _ThumbnailImage;

    private Color _BackgroundColor = Color.white;
    private Color _SelectedBackgroundColor = Color.gray;

    public string Title {
      get { return _TitleText.text; }
      set { _TitleText.text = value; }
    }

    public Color BackgroundColor {
      get { return _BackgroundColor; }
      set { _BackgroundColor = value; UpdateBackground(); }
    }

    public Color SelectedBackgroundColor {
      get { return _SelectedBackgroundColor; }
      set { _SelectedBackgroundColor = value; UpdateBackground(); }
    }

    public Button CellButton {
      get { return _CellButton; }
    }

    /// <summary>
    /// Shows the sprite at resourceKey, or the one at placeholderKey when the first is missing.
    /// </summary>
    public void SetThumbnailSprite(string resourceKey, string placeholderKey) {
      Sprite sprite = Resources.Load<Sprite>(resourceKey);
      if (sprite == null) {
        sprite = Resources.Load<Sprite>(placeholderKey);
      }
      _ThumbnailImage.sprite = sprite;
    }

    public override void SetIsSelected(bool isSelected) {
      base.SetIsSelected(isSelected);
      UpdateBackground();
    }

    private void UpdateBackground() {
      _BackgroundImage.color = IsSelected ? _SelectedBackgroundColor : _BackgroundColor;
    }
  }
}
