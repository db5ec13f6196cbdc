using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The colours a player can give the avatar. A profile stores the list index of its colour
/// (AvatarPaperDoll.color1), not the colour, so the order of Colors is part of the saved data: add
/// new colours only at the end. The default doll has color1 = 0, the first colour.
/// DefaultColor is the tint of a rig before a profile colour is applied, and what an index outside
/// the list falls back to.
/// </summary>
public class AvatarColorData
{
  public List<Color> Colors { get; private set; }
  public Color DefaultColor { get { return Color.white; } }

  public AvatarColorData()
  {
    Colors = new List<Color> {
      new Color32(0xFF, 0xFF, 0xFF, 0xFF), // white
      new Color32(0xE5, 0x39, 0x35, 0xFF), // red
      new Color32(0xFB, 0x8C, 0x00, 0xFF), // orange
      new Color32(0xFD, 0xD8, 0x35, 0xFF), // yellow
      new Color32(0x43, 0xA0, 0x47, 0xFF), // green
      new Color32(0x00, 0xAC, 0xC1, 0xFF), // cyan
      new Color32(0x1E, 0x88, 0xE5, 0xFF), // blue
      new Color32(0x8E, 0x24, 0xAA, 0xFF), // purple
      new Color32(0xD8, 0x1B, 0x60, 0xFF), // pink
      new Color32(0x42, 0x42, 0x42, 0xFF), // dark grey
    };
  }
}
