/*
 * Shows one point value on two labels and turns a glow on or off for selection. Each click reports
 * the value and the cell's current list index through OnSelected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Cyvavio.Core.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class GameModeDetailPoints_ListViewCell : ListViewCell {

  [SerializeField]
  private GameObject _SelectedGlow;
  [SerializeField]
  private OverdriveButton _Button;
  [SerializeField]
  private OverdriveText _PointLabelA;
  [SerializeField]
  private OverdriveText _PointLabelB;

  public System.Action<int, int> OnSelected;

  public void Initialize(int value, bool selected) {

    if (selected) {
      Select();
    }
    else {
      Unselect();
    }

    _PointLabelA.text = value.ToString();
    _PointLabelB.text = value.ToString();

    // Clearing earlier listeners keeps a reused cell from also reporting the values it was given
    // before.
    _Button.onClick.RemoveAllListeners();
    _Button.onClick.AddListener(() => {
      if (OnSelected != null) {
        OnSelected.Invoke(value, Index);
      }
    });
  }
    
  public void Select() {
    _SelectedGlow.SetActive(true);
  }
    
  public void Unselect() {
    _SelectedGlow.SetActive(false);
  }

}
