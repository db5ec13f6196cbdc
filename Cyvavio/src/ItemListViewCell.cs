/*
 * An empty list cell subclass that the cell binding fills with item cards.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface;

public class ItemListViewCell : ListViewCell {
	
}
