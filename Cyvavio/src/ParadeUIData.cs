/*
 * Holds one parade setting's data and writes an edited text value to the matching ParadeConfig
 * field by setting id. The cell overload also stores the text on the cell's data, so redisplay
 * shows the edit; the id overload only updates the config.
 */
using UnityEngine;
using Cyvavio.DriveEngine.ExternalInterface;

public class ParadeUIData {
  public string paradeId;
  public string paradeNameKey;
  public string paradeDescriptionKey;
  public bool enabled;
  public string iconImage;
  public string inputText;

  public override string ToString() {
    return string.Format("ParadeUIData: , CellId:{0}, TitleText:{1}, DescriptionText:{2}, Enabled:{3}, ImageName:{4}, Input:{5}",
      paradeId, paradeNameKey, paradeDescriptionKey, enabled, iconImage, inputText);
  }

  public static void UpdateData(ParadeConfig pc, ParadeListViewCell cell, string text)
  {
    var id = cell.settingId;

    cell.data.inputText = text;

    // Only the eight listed ids change the config; any other id leaves it untouched, though the
    // text has already been stored on the cell.
    switch (id) {
    case "primarySpeed":
      pc.speedPrimary = ParseFloat(text);
      break;
    case "secondarySpeed":
      pc.speedSecondary = ParseFloat(text);
      break;
    case "vertAccel":
      pc.vertAccel = ParseFloat(text);
      break;
    case "lanePrimary":
      pc.lanePrimary = ParseFloat(text);
      break;
    case "laneSecondary":
      pc.laneSecondary = ParseFloat(text);
      break;
    case "horzSpeed":
      pc.horzSpeed = ParseFloat(text);
      break;
    case "secondaryTrigger":
      pc.secondaryTrigger = ParseFloat(text);
      break;
    case "secondaryDist":
      pc.secondaryDist = ParseFloat(text);
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// Same mapping without a cell, for callers that have only the setting id.
  /// </summary>
  public static void UpdateData(ParadeConfig pc, string id, string text)
  {
    switch (id) {
    case "primarySpeed":
      pc.speedPrimary = ParseFloat(text);
      break;
    case "secondarySpeed":
      pc.speedSecondary = ParseFloat(text);
      break;
    case "vertAccel":
      pc.vertAccel = ParseFloat(text);
      break;
    case "lanePrimary":
      pc.lanePrimary = ParseFloat(text);
      break;
    case "laneSecondary":
      pc.laneSecondary = ParseFloat(text);
      break;
    case "horzSpeed":
      pc.horzSpeed = ParseFloat(text);
      break;
    case "secondaryTrigger":
      pc.secondaryTrigger = ParseFloat(text);
      break;
    case "secondaryDist":
      pc.secondaryDist = ParseFloat(text);
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// Parses with the invariant culture, so a dot is the decimal separator on every device: "2.5"
  /// gives 2.5, while null, empty or non-numeric text gives 0.
  /// </summary>
  private static float ParseFloat(string text)
  {
    try {
      return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
    }
    catch {
      return 0.0f;
    }
  }
}
