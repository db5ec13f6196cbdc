/*
 * Holds one chapter's index, missions, name, image key and colour; SetColor parses an HTML colour
 * string into Color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterData {

  public int Index;

  public List<MissionData> Missions = new List<MissionData>();
  public string Name = string.Empty;
  public string ImageKey = string.Empty;
  public Color Color = Color.black;

  public void SetColor(string tint) {
    // The parse result is ignored, and Color is written through the out argument.
    ColorUtility.TryParseHtmlString(tint, out Color);
  }
}
