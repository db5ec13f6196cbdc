/*
 * Loads vehicle skin colors from a JSON resource into a dictionary keyed by model id. The
 * constructor reads the file and parses it. Each entry's "skins" array yields one VehicleSkin per
 * model, with four RGBA colors given as 0–255 numbers. The result is logged through ToString after
 * parsing.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Cyvavio.DriveEngine;
using System.Collections.Generic;

public class VehicleSkin
{
	public byte modelId;
	public Color skinBaseColor;
	public Color skinHighlight1;
	public Color skinHighlight2;
	public Color skinBackground;

	public override string ToString()
	{
		return string.Format("VEHICLESKIN: , ModelId:{0}, Base:{1}, Highlight2:{2}, Highlight3:{3}, Background{4}", modelId, skinBaseColor, skinHighlight1, skinHighlight2, skinBackground);
	}
}

public class VehicleSkinData {
  public static VehicleSkinData CurrentData = null;
  public Dictionary<byte, VehicleSkin> VehicleSkinDataDict;

  public VehicleSkinData( ) {
    var dataPath = Platform.GetPathForResource("basestation/config/gameData/vehicleSkin.json");
    // With no path, nothing is parsed and VehicleSkinDataDict stays null.
    if ( !string.IsNullOrEmpty(dataPath) )
    {
      var jsonData = File.ReadAllText(dataPath);
      JSONObject skinJson = new JSONObject(jsonData, -2, false, false);
      ParseJson(skinJson);
    }
  }

  private void ParseJson(JSONObject skinJson)
  {
    VehicleSkinDataDict = new Dictionary<byte, VehicleSkin>();

    // A root that is not an array leaves the dictionary empty.
    if (skinJson.IsArray)
    {
      foreach (var skin in skinJson.list)
      {
        var skinAry = skin.GetField("skins").list;
        foreach (var model in skinAry)
        {
          var newvehicleSkin = new VehicleSkin();
          newvehicleSkin.modelId = (byte)model.GetField("id").n;
          newvehicleSkin.skinBaseColor = ConvertValueListToColor(model.GetField("base").list);
          newvehicleSkin.skinHighlight1 = ConvertValueListToColor(model.GetField("highlight1").list);
          newvehicleSkin.skinHighlight2 = ConvertValueListToColor(model.GetField("highlight2").list);
          newvehicleSkin.skinBackground = ConvertValueListToColor(model.GetField("background").list);
          // Add throws on a repeated id, so each model id must appear once across all entries.
          VehicleSkinDataDict.Add(newvehicleSkin.modelId, newvehicleSkin);
        }
      }
    }
    DAS.Debug("VehcileSkinData.ParseJson", ToString());
  }

  private Color ConvertValueListToColor(List<JSONObject> fields)
  {
    var convertedList = new List<byte>();
    foreach (var v in fields)
    {
      convertedList.Add((byte)v.n);
    }
    // Needs at least four values; any extra ones are ignored. For example, [255, 128, 0, 255]
    // becomes about (1, 0.5, 0, 1) as a Color.
    Color color = new Color32(convertedList[0], convertedList[1], convertedList[2], convertedList[3]);
    return color;
  }

  public override string ToString()
  {
    var sb = new StringBuilder();
    sb.Append("Vehicle Skin Data Output: [ ");
    foreach( var vehicleSkin in VehicleSkinDataDict.Values)
    {
      sb.Append(vehicleSkin.ToString() + " ");
    }
    sb.Append("]");
    return sb.ToString();
  }
}
