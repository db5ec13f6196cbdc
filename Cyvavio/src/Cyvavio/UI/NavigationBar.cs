/*
 * A view holding a title text and a back button, whose properties tolerate unassigned references.
 */
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Cyvavio.UI {
public class NavigationBar : View {
  [SerializeField] private Text _TitleText;

  public OverdriveButton BackButton;
  public virtual string Title {
    get { return(_TitleText!=null)? _TitleText.text : null; }
    set { if(_TitleText!=null) { _TitleText.text = value; } }
  }

  public bool BackButtonHidden {
    // With no back button assigned, it reports hidden and setting has no effect.
    get { return (BackButton == null) ? true : !BackButton.IsActive(); }
    set { if(BackButton != null) BackButton.gameObject.SetActive(!value); }
  }
}
}
