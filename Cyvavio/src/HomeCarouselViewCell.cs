/*
 * Carousel cell view that exposes its serialized title, description, icon and button through
 * read-only properties, and carries a rule id and view count that other code assigns and the
 * inspector hides.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class HomeCarouselViewCell : View {
  
  [SerializeField]
  private Text _TitleText;
  [SerializeField]
  private Text _DescriptionText;
  [SerializeField]
  private OverdriveImage _IconImage;
  [SerializeField]
  private Button _CellButton;

  public Button CellButton {
    get { return _CellButton; }
  }

  public Text TitleText {
    get { return _TitleText; }
  }

  public Text DescriptionText {
    get { return _DescriptionText; }
  }

  public OverdriveImage IconImage {
    get { return _IconImage; }
  }

  [HideInInspector]
  public string RuleId;
  [HideInInspector]
  public uint ViewCount;
}
