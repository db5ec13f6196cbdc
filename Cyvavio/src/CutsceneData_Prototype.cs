/*
 * Parses a JSON array of cutscenes into objects kept in a static dictionary keyed by cutscene id,
 * which CutsceneWithId then reads. Each call to ParseJson clears the dictionary first, so it
 * replaces the whole set rather than merging. Each cutscene keeps its lines in the order they
 * appear in the JSON array. ToString flattens the id and every line's fields into a single string.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutsceneData_Prototype
{

  /// <summary>
  /// Shared by all callers and filled only by ParseJson, so it stays empty until ParseJson has run.
  /// </summary>
  public static Dictionary<string, CutsceneData_Prototype> Cutscenes = new Dictionary<string, CutsceneData_Prototype>();

  public string cutsceneId;
  public List<CutsceneLine> lines = new List<CutsceneLine>();

  public CutsceneData_Prototype()
  {

  }

  public override string ToString()
  {
    string result = "cutsceneId: " + cutsceneId;
    foreach (CutsceneLine l in lines)
    {
      result += "[";
      result += " display_order: " + l.displayOrder;
      result += " left_speaker: " + l.leftSpeakerId;
      result += " right_speaker: " + l.rightSpeakerId;
      result += " text_localized: " + l.text;
      result += " vo_event: " + l.voEventId;
      result += " speaker_source: " + l.speakerSource.ToString();
      result += "] ";
    }
    return result;
  }

  /// <summary>
  /// An unknown id returns null rather than throwing, so callers must check the result.
  /// </summary>
  public static CutsceneData_Prototype CutsceneWithId(string cutsceneId)
  {
    if (Cutscenes.ContainsKey(cutsceneId))
    {
      return Cutscenes[cutsceneId];
    }
    return null;
  }

  public static void ParseJson(JSONObject cutsceneJson)
  {
    CutsceneData_Prototype.Cutscenes.Clear();
    // If the top-level JSON is not an array, nothing is added and the dictionary stays empty after
    // the clear.
    if (cutsceneJson.IsArray)
    {
      foreach (JSONObject j in cutsceneJson.list)
      {
        CutsceneData_Prototype cutscene = new CutsceneData_Prototype();
        cutscene.cutsceneId = j.GetField("id").str;
        JSONObject lineJson = j.GetField("lines");
        if (lineJson.IsArray)
        {
          foreach (JSONObject l in lineJson.list)
          {
            CutsceneLine line = new CutsceneLine();
            // The JSON number is cast to uint, which drops any fraction: 2.7 becomes 2.
            line.displayOrder = (uint)l.GetField("display_order").n;
            line.leftSpeakerId = l.GetField("left_speaker").str;
            line.rightSpeakerId = l.GetField("right_speaker").str;
            line.text = l.GetField("text_localized").str;
            line.voEventId = l.GetField("vo_event").str;
            // The match is exact and case-sensitive. Any other value logs an error, but the line
            // is still added with the speakerSource a new CutsceneLine starts with.
            if (l.GetField("speaker_source").str == "left")
            {
              line.speakerSource = CutsceneLine.SpeakerSourceDirection.LEFT;
            }
            else if (l.GetField("speaker_source").str == "right")
            {
              line.speakerSource = CutsceneLine.SpeakerSourceDirection.RIGHT;
            }
            else
            {
              DAS.Error("CutsceneData_Prototype.ParseJson Speaker_source not found", cutscene.cutsceneId);
            }
            cutscene.lines.Add(line);
          }
        }
        else
        {
          // A cutscene without a lines array is still stored below, with an empty list.
          DAS.Error("CutsceneData_Prototype.ParseJson NO LINES FOUND", cutscene.cutsceneId);
        }
        // Dictionary.Add throws on a duplicate id, which stops parsing partway and leaves the
        // earlier cutscenes stored.
        CutsceneData_Prototype.Cutscenes.Add(cutscene.cutsceneId, cutscene);
      }
    }
  }

}
