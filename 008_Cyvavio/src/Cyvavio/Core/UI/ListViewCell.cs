using System;
using UnityEngine;

namespace Cyvavio.Core.UI {

  /// A cell prefab will usually contain a complete subhierarchy. In this case the root game object
  /// is expected to have a ListViewCell behaviour, which is used for data binding.
  public class ListViewCell : MonoBehaviour {

    // the index of the element this cell represents
    public int Index = -1;

  }

}
