/*
 * Writes a zero-based place as ordinal text, so 0 gives "1ST PLACE" and 4 gives "5TH PLACE". If no
 * Text is assigned, it uses the one on its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaceText : Cyvavio.BaseBehaviour
{

public Text placeText;

public PlaceText()
{

}

  protected override void OnLoad()
  {
    base.OnLoad();
    if (placeText == null)
    {
      placeText = GetComponent<Text>();
    }

  }

public void SetPlace(int place)
{
  // Without a Text, the call only logs a warning and changes nothing.
  if (placeText == null)
  {
    Debug.LogWarning("No Text Object to change");
    return;
  }

  switch (place)
  {
    case 0:
      placeText.text = "1ST";
      break;

    case 1:
      placeText.text = "2ND";
      break;

    case 2:
      placeText.text = "3RD";
      break;

    default:
      placeText.text = (place + 1).ToString() + "TH";
      break;
  }

  placeText.text += " PLACE";

}

}
