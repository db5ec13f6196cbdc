/*
 * Holds a title text, description text and icon image assigned through serialized fields, exposing
 * each through a get-only property for other code to fill.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

class HomeNoticeView : Cyvavio.Core.UI.Navigation.View {

  [SerializeField] private Text _TitleText;
  public Text TitleText { get { return _TitleText; } }

  [SerializeField] private Text _DescriptionText;
  public Text DescriptionText { get { return _DescriptionText; } }

  [SerializeField] private OverdriveImage _IconImage;
  public OverdriveImage IconImage { get { return _IconImage; } }
}
