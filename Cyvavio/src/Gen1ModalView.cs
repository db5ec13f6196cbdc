using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The modal that vehicle select shows (prefab "TournamentCarSelectGen1Detected") when
/// first-generation cars are nearby in a tournament, which only OverDrive cars may join; its close
/// button dismisses it.
/// </summary>
public class Gen1ModalView : Cyvavio.Core.UI.Navigation.ViewController
{
  [SerializeField]
  private Button _CloseButton;

  protected override void ViewDidLoad()
  {
    base.ViewDidLoad();
    _CloseButton.onClick.AddListener(DismissViewController);
  }
}
