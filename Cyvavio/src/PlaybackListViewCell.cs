/*
 * Holds the select button, delete button and text label of one playback row.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class PlaybackListViewCell : ListViewCell {

  [SerializeField]
  public Button DeleteButton;

  [SerializeField]
  public Button CellButton;

  [SerializeField]
  public Text PlaybackText;
}
