/*
 * Holds the inspector-assigned button, icon, label and badge of one global navigation list cell,
 * each exposed through a read-only property so callers can configure the cell without reassigning
 * its parts.
 */
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;

  public class GlobalNavCell : ListViewCell
  {
    [SerializeField]
    private OverdriveButton _CellButton = null;
    public OverdriveButton CellButton { get { return _CellButton; } }
    
    [SerializeField]
    private OverdriveImage _CellIcon = null;
    public OverdriveImage CellIcon { get { return _CellIcon; } }
    
    [SerializeField]
    private OverdriveText _CellLabel = null;
    public OverdriveText CellLabel { get { return _CellLabel; } }

    [SerializeField]
    private GameObject _CellBadge = null;
    public GameObject CellBadge { get { return _CellBadge; } }


  }
