/*
 * Holds the scene references one equipped-upgrade list cell exposes: info button, panel, weight
 * icons and upgrade card.
 */
using System.Collections.Generic;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine.UI;

public class EquippedUpgrade_ListViewCell : ListViewCell
{
    public UnityEngine.UI.Button InfoButton;
    public OverdriveImage UpgradePanel;
    public List<OverdriveImage> WeightIcons;
    public UpgradeCard UpgradeImage;
}
