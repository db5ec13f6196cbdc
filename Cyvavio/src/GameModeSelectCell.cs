/*
 * Holds a game-mode cell's label and images. Setting Orientation stores the value, resets the
 * image rotation to zero and scales the image with a value from the assigned GridView. Because the
 * setter reads GridView.CellScale before anything else, GridView must be set before Orientation.
 */
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class GameModeSelectCell : BaseBehaviour
{
  public Text           Label;
  public OverdriveImage Image;
  public OverdriveImage Icon;
  public OverdriveImage Gradient;
  public GridView       GridView;

  private GameModeSelectCellOrientation _Orientation;

  public GameModeSelectCellOrientation Orientation
  {
    get
    {
      return _Orientation;
    }
    set
    {
      _Orientation = value;

      Vector3 scale = GridView.CellScale;

      switch (value)
      {
        case GameModeSelectCellOrientation.Wide:
          scale = GridView.CellWideScale;
          Image.transform.rotation = Quaternion.Euler(0, 0, 0);
          break;

        case GameModeSelectCellOrientation.Tall:
          scale = GridView.CellTallScale;
          Image.transform.rotation = Quaternion.Euler(0, 0, 0);
          break;

        case GameModeSelectCellOrientation.Cell:
          scale = GridView.CellScale;
          Image.transform.rotation = Quaternion.Euler(0, 0, 0);
          break;

        // Box and any other value use a fixed 0.85 scale instead of a GridView setting.
        default:
          scale = new Vector3(0.85f, 0.85f, 0.85f);
          Image.transform.rotation = Quaternion.Euler(0, 0, 0);
          break;
      }

      Image.transform.localScale = scale;
    }
  }
}
