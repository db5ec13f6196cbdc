/*
 * Holds the scene references of one inventory item cell, which
 * GarageItemInventoryListViewCellBinding fills with name, image, panel color and the equipped and
 * new markers.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class ItemInventory_ListViewCell : ListViewCell
{
    public OverdriveImage itemImage;
    public UnityEngine.UI.Text itemNameLabel;
    public OverdriveButton infoButton;
    public OverdriveImage itemPanel;
    public GameObject equippedIcon;
    public OverdriveImage equipHighlight;
    public OverdriveImage newItemIcon;
}
