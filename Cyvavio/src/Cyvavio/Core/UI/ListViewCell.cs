using System;
using UnityEngine;
using Cyvavio.UI;

namespace Cyvavio.Core.UI {

  /// A cell prefab will usually contain a complete subhierarchy. In this case the root game object
  /// is expected to have a ListViewCell behaviour, which is used for data binding.
  public class ListViewCell : Cyvavio.BaseBehaviour {

    // the index of the element this cell represents
    public int Index = -1;

    public IndexPath IndexPath { get { return new IndexPath(0, (uint)(Index < 0 ? 0 : Index)); } }

    public bool IsSelected { get; private set; }

    public virtual void SetIsSelected(bool isSelected) {
      IsSelected = isSelected;
    }

  }

}
