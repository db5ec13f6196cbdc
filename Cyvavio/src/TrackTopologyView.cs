/*
 * Draws a track layout string as a grid of sprite tiles. SetTrackString parses the string by
 * walking a cursor over a two-dimensional grid. Each character places a piece type and rotation
 * code in the cell ahead, the grid grows by one row or column whenever the cursor nears an edge,
 * and L and R turn the heading. The parse runs heading along x first and is rerun heading along y
 * if that leaves the grid taller than wide. DrawGrid then replaces any earlier tile objects with
 * one child image per stored piece, sized and centered from the view's width.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using System.Collections.Generic;

public class TrackTopologyView : View {
  private enum PieceType {
    Start,
    Straight,
    Curve,
    Jump,
    Land,
    Zfx,
    Intersection,
  };

  /// <summary>
  /// Working copy that RebuildTrackPieces consumes one character at a time, so after a parse it is
  /// empty or holds only the leftover characters.
  /// </summary>
  private string trackString;

  /// <summary>
  /// Grid width and height in cells; each parse resets them to 3, and PadGrid grows them.
  /// </summary>
  private int w = 3;
  private int h = 3;
  /// <summary>
  /// Parse cursor cell. It is kept at least one cell in from every edge, so the cell ahead at x+dx,
  /// y+dy always lies inside the arrays.
  /// </summary>
  private int x = 1;
  private int y = 1;
  /// <summary>
  /// Cursor heading: a parse starts at (1,0) or (0,1), and turns only swap between axis unit
  /// vectors, so exactly one of dx and dy is nonzero.
  /// </summary>
  private int dx = 1;
  private int dy = 0;
  /// <summary>
  /// Tile objects created by the last DrawGrid; the next DrawGrid destroys them first.
  /// </summary>
  private List<GameObject> gameObjects = new List<GameObject>();
  /// <summary>
  /// Indexed [column,row]. A cell can hold several pieces, and rotations stays index-aligned with
  /// pieces, so entry k of one list belongs to entry k of the other.
  /// </summary>
  private List<PieceType>[,] pieces = new List<PieceType> [3,3];
  private List<int>[,] rotations = new List<int> [3,3];

  public void SetTrackString(string trackString)
  {
    dx = 1;
    dy = 0;
    this.trackString = trackString;
    RebuildTrackPieces();
    // When the first pass leaves the grid taller than wide, the parse is rerun starting along +y,
    // and that second result is kept whatever its shape.
    if (h > w) {
      dx = 0;
      dy = 1;
      // Set again from the parameter because the first pass consumed the field.
      this.trackString = trackString;
      RebuildTrackPieces();
    }

    DrawGrid();
  }

  private void AddPieceWithRotation(int i, int j, PieceType piece, int rotation) {
    // Lists are created lazily. Cells added by PadGrid already hold empty lists, and cells never
    // touched stay null.
    if (pieces[i,j] == null) pieces[i,j] = new List<PieceType>();
    pieces[i,j].Add(piece);
    if (rotations[i,j] == null) rotations[i,j] = new List<int>();
    rotations[i,j].Add(rotation);
  }

  private void DrawGrid()
  {
    // Tiles from the previous draw are destroyed so that redraws don't stack.
    foreach (GameObject go in gameObjects) {
      GameObject.Destroy(go);
    }
    gameObjects.Clear();

    RectTransform r = GetComponent<RectTransform>();
    // Cell size comes from the width alone, using integer division: a width of 500 with w=5 gives
    // 100. The height is only logged.
    int size = (int)r.rect.width;
    int size2 = (int)r.rect.height;
    int cellSize = size / w;
    DAS.Info("TrackTopologyView.DrawGrid", "size0: " + size + "," + size2 + "  cellSize: " + cellSize);
    // These locals hide the cursor fields and center the grid on the view's local origin. For
    // cellSize 100 and w 5, x = 50 − 250 = −200, so the columns sit at −200, −100, 0, 100 and 200.
    int x = (cellSize/2) - (cellSize * w / 2);
    int y = (cellSize/2) - (cellSize * h / 2);

    for (int i = 0; i < w; i++) {
      for (int j = 0; j < h; j++) {
        if (pieces[i,j] != null && rotations[i,j] != null) {
          for (int k = 0; k < pieces[i,j].Count; k++) {
            if (pieces[i,j][k] == PieceType.Start)
            {
              GameObject go = new GameObject("G" + i + "-" + j + "-" + k);
              OverdriveImage image = go.AddComponent<OverdriveImage>();
              image.SetSpriteFromKey("sprites/track-piece-start");
              go.transform.parent = this.transform;
              gameObjects.Add(go);
              RectTransform rt = go.GetComponent<RectTransform>();
              rt.sizeDelta = new Vector2(cellSize, cellSize);
              rt.localPosition = new Vector2(i * cellSize + x, j * cellSize + y);
              rt.localScale = Vector2.one;
              // Rotation codes 0–3 map to 180°, 270°, 0° and 90° about Z; the Zfx, Jump and Land
              // tiles below use the same mapping.
              if (rotations[i,j][k] == 0) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
              else if (rotations[i,j][k] == 1) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,270));
              else if (rotations[i,j][k] == 2) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
              else if (rotations[i,j][k] == 3) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
            }
            else if (pieces[i,j][k] == PieceType.Straight)
            {
              GameObject go = new GameObject("S" + i + "-" + j + "-" + k);
              OverdriveImage image = go.AddComponent<OverdriveImage>();
              image.SetSpriteFromKey("Sprites/track-piece-straight");
              go.transform.parent = this.transform;
              gameObjects.Add(go);
              RectTransform rt = go.GetComponent<RectTransform>();
              rt.sizeDelta = new Vector2(cellSize, cellSize);
              rt.localPosition = new Vector2(i * cellSize + x, j * cellSize + y);
              rt.localScale = Vector2.one;
              // Code 0, set while heading along y, turns the straight sprite 90°; code 1 leaves it
              // unrotated.
              if (rotations[i,j][k] == 0) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
            }
            else if (pieces[i,j][k] == PieceType.Zfx)
            {
              GameObject go = new GameObject("Z" + i + "-" + j + "-" + k);
              OverdriveImage image = go.AddComponent<OverdriveImage>();
              image.SetSpriteFromKey("Sprites/track-piece-zone-ff");
              go.transform.parent = this.transform;
              gameObjects.Add(go);
              RectTransform rt = go.GetComponent<RectTransform>();
              rt.sizeDelta = new Vector2(cellSize, cellSize);
              rt.localPosition = new Vector2(i * cellSize + x, j * cellSize + y);
              rt.localScale = Vector2.one;
              if (rotations[i,j][k] == 0) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
              else if (rotations[i,j][k] == 1) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,270));
              else if (rotations[i,j][k] == 2) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
              else if (rotations[i,j][k] == 3) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
            }
            else if (pieces[i,j][k] == PieceType.Curve)
            {
              GameObject go = new GameObject("C" + i + "-" + j + "-" + k);
              OverdriveImage image = go.AddComponent<OverdriveImage>();
              image.SetSpriteFromKey("Sprites/track-piece-left");
              go.transform.parent = this.transform;
              gameObjects.Add(go);
              RectTransform rt = go.GetComponent<RectTransform>();
              rt.sizeDelta = new Vector2(cellSize, cellSize);
              rt.localPosition = new Vector2(i * cellSize + x, j * cellSize + y);
              rt.localScale = Vector2.one;
              // Curves use their own mapping: 0→90°, 1→180°, 2→270°, 3→0°.
              if (rotations[i,j][k] == 0) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
              else if (rotations[i,j][k] == 1) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
              else if (rotations[i,j][k] == 2) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,270));
              else if (rotations[i,j][k] == 3) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
            }
            else if (pieces[i,j][k] == PieceType.Jump)
            {
              GameObject go = new GameObject("J" + i + "-" + j + "-" + k);
              OverdriveImage image = go.AddComponent<OverdriveImage>();
              image.SetSpriteFromKey("Sprites/track-piece-jump");
              go.transform.parent = this.transform;
              gameObjects.Add(go);
              RectTransform rt = go.GetComponent<RectTransform>();
              rt.sizeDelta = new Vector2(cellSize, cellSize);
              rt.localPosition = new Vector2(i * cellSize + x, j * cellSize + y);
              rt.localScale = Vector2.one;
              if (rotations[i,j][k] == 0) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
              else if (rotations[i,j][k] == 1) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,270));
              else if (rotations[i,j][k] == 2) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
              else if (rotations[i,j][k] == 3) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
            }
            else if (pieces[i,j][k] == PieceType.Land)
            {
              GameObject go = new GameObject("U" + i + "-" + j + "-" + k);
              OverdriveImage image = go.AddComponent<OverdriveImage>();
              image.SetSpriteFromKey("Sprites/track-piece-landing");
              go.transform.parent = this.transform;
              gameObjects.Add(go);
              RectTransform rt = go.GetComponent<RectTransform>();
              rt.sizeDelta = new Vector2(cellSize, cellSize);
              rt.localPosition = new Vector2(i * cellSize + x, j * cellSize + y);
              rt.localScale = Vector2.one;
              if (rotations[i,j][k] == 0) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
              else if (rotations[i,j][k] == 1) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,270));
              else if (rotations[i,j][k] == 2) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
              else if (rotations[i,j][k] == 3) image.rectTransform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
            }
            else if (pieces[i,j][k] == PieceType.Intersection)
            {
              // Intersections are drawn without any rotation.
              GameObject go = new GameObject("I" + i + "-" + j + "-" + k);
              OverdriveImage image = go.AddComponent<OverdriveImage>();
              image.SetSpriteFromKey("Sprites/track-piece-intersection");
              go.transform.parent = this.transform;
              gameObjects.Add(go);
              RectTransform rt = go.GetComponent<RectTransform>();
              rt.sizeDelta = new Vector2(cellSize, cellSize);
              rt.localPosition = new Vector2(i * cellSize + x, j * cellSize + y);
              rt.localScale = Vector2.one;
            }
          }
        }
      }
    }
  }

  private void RebuildTrackPieces()
  {
    // Each parse starts from a fresh 3×3 grid with the cursor at its center, so the first cell
    // ahead is in bounds for every heading.
    pieces = new List<PieceType> [3,3];
    rotations = new List<int> [3,3];
    w = 3;
    h = 3;
    x = 1;
    y = 1;
    // Runs before the walk, so a found start marker becomes the first character.
    PrepareTrackString();

    DAS.Info("TrackTopologyView.RebuildTrackPieces", "TrackString: " + trackString);
    int j = 0;
    int minw = w;
    int maxw = 0;
    int minh = h;
    int maxh = 0;
    // j counts only recognized pieces, so the walk stops after 256 placements; any characters
    // still left are reported below.
    while (j < 256 && trackString.Length > 0) {
      // The piece goes into the cell ahead of the cursor (column j2, row j1), not into the
      // cursor's own cell.
      int j2 = x + dx;
      int j1 = y + dy;
      char c = trackString.ToCharArray()[0];
      if (c == 'S')
      {
        // The straight rotation code is 0 when heading along y and 1 when heading along x.
        j++; AddPieceWithRotation(j2, j1, PieceType.Straight, (dx == 0 && dy != 0) ? 0 : 1);
      }
      else if (c == 'Z')
      {
        // Heading codes for Z, J/H and U/K: +x→2, −x→0, +y→3, −y→1. W, G and R use the reverse:
        // +x→0, −x→2, +y→1, −y→3.
        j++; AddPieceWithRotation(j2, j1, PieceType.Zfx, (dy == 0 && dx == 1) ? 2 : (dy == 0 && dx == -1) ? 0 : (dx == 0 && dy == 1) ? 3 : 1);
      }
      else if (c == 'W')
      {
        j++; AddPieceWithRotation(j2, j1, PieceType.Zfx, (dy == 0 && dx == 1) ? 0 : (dy == 0 && dx == -1) ? 2 : (dx == 0 && dy == 1) ? 1 : 3);
      }
      else if (c == 'L')
      {
        // L uses its own codes: +x→3, −x→1, +y→0, −y→2.
        j++; AddPieceWithRotation(j2, j1, PieceType.Curve, (dy == 0 && dx == 1) ? 3 : (dy == 0 && dx == -1) ? 1 : (dx == 0 && dy == 1) ? 0 : 2);
      }
      else if (c == 'R')
      {
        j++; AddPieceWithRotation(j2, j1, PieceType.Curve, (dy == 0 && dx == 1) ? 0 : (dy == 0 && dx == -1) ? 2 : (dx == 0 && dy == 1) ? 1 : 3);
      }
      else if (c == 'I')
      {
        j++; AddPieceWithRotation(j2, j1, PieceType.Intersection, 0);
      }
      else if (c == 'G')
      {
        j++; AddPieceWithRotation(j2, j1, PieceType.Start, (dy == 0 && dx == 1) ? 0 : (dy == 0 && dx == -1) ? 2 : (dx == 0 && dy == 1) ? 1 : 3);
      }
      else if (c == 'J' || c == 'H')
      {
        j++; AddPieceWithRotation(j2, j1, PieceType.Jump, (dy == 0 && dx == 1) ? 2 : (dy == 0 && dx == -1) ? 0 : (dx == 0 && dy == 1) ? 3 : 1);
      }
      else if (c == 'U' || c == 'K')
      {
        j++; AddPieceWithRotation(j2, j1, PieceType.Land, (dy == 0 && dx == 1) ? 2 : (dy == 0 && dx == -1) ? 0 : (dx == 0 && dy == 1) ? 3 : 1);
      }

      // This check runs for every character, even one that placed no piece. When the cursor sits
      // one cell from the edge it is heading toward, that side is padded before the move. Example:
      // at the start x=1, w=3 and dx=1, so x == w−2 adds a right column (w=4), and the cursor then
      // moves to column 2.
      if (x == 1 && dx == -1 || y == 1 && dy == -1 || x == w - 2 && dx == 1 || y == h - 2 && dy == 1)
      {
        PadGrid(y == 1 && dy == -1, x == w - 2 && dx == 1, y == h - 2 && dy == 1, x == 1 && dx == -1);
      }
      // The cursor steps onto the cell just filled. After a left or top pad, PadGrid has already
      // shifted it, so it still lands on that cell.
      this.x += dx;
      this.y += dy;
      if (this.y > maxh) maxh = this.y;
      if (this.y < minh) minh = this.y;
      if (this.x > maxw) maxw = this.x;
      if (this.x < minw) minw = this.x;
      // Turns apply after the step, so the curve occupies the corner cell and the next piece
      // continues in the new heading. R maps +x→−y, −x→+y, +y→+x and −y→−x; L maps each the
      // opposite way.
      if (c == 'R')
      {
        if (dy == 0 && dx == 1) { dy = -1; dx = 0; }
        else if (dy == 0 && dx == -1) { dy = 1; dx = 0; }
        else if (dy == 1 && dx == 0) { dy = 0; dx = 1; }
        else if (dy == -1 && dx == 0) { dy = 0; dx = -1; }
      }
      else if (c == 'L')
      {
        if (dy == 0 && dx == 1) { dy = 1; dx = 0; }
        else if (dy == 0 && dx == -1) { dy = -1; dx = 0; }
        else if (dy == 1 && dx == 0) { dy = 0; dx = -1; }
        else if (dy == -1 && dx == 0) { dy = 0; dx = 1; }
      }
      // One character is consumed per iteration, whether or not it was recognized.
      trackString = trackString.Substring(1);
    }
    // Characters remain only when the 256-piece limit ended the walk.
    if (trackString.Length > 0) {
      DAS.Error("TrackTopologyView.RebuildTrackPieces", "Track string too long!");
    }
    DAS.Info("TrackTopologyView.RebuildTrackPieces", "pieces found: " + j + " bounds: " + w + "x" + h);
  }

  /// <summary>
  /// Grows the grid by one column or row on each flagged side. Existing list references are copied
  /// into the larger arrays, and the new border is filled with empty lists. Left and top insert at
  /// index 0, shifting every cell and the cursor by one, while right and bottom append. Sides are
  /// handled in the order left, right, top, bottom, each using w and h as already updated by the
  /// earlier steps.
  /// </summary>
  private void PadGrid(bool top, bool right, bool bottom, bool left)
  {
    DAS.Debug("TrackTopologyView.PadGrid", ((top) ? "top" : " ") +
      ((right) ? "right" : " ") +
      ((bottom) ? "bottom" : " ") +
      ((left) ? "left" : string.Empty));
    if (left) {
      List<PieceType>[,] newPiece = new List<PieceType> [w + 1,h];
      List<int>[,] newRot = new List<int> [w + 1,h];
      for (int i = 0; i < h; i++) {
        newPiece[0,i] = new List<PieceType>();
        newRot[0,i] = new List<int>();
      }
      for (int i = 0; i < w; i++) {
        for (int j = 0; j < h; j++) {
          newPiece[i + 1,j] = pieces[i,j];
          newRot[i + 1,j] = rotations[i,j];
        }
      }
      pieces = newPiece;
      rotations = newRot;
      // Keeps the cursor on the same cell now that everything has shifted right.
      this.x++;
      w++;
    }
    if (right) {
      List<PieceType>[,] newPiece = new List<PieceType> [w + 1,h];
      List<int>[,] newRot = new List<int> [w + 1,h];
      for (int i = 0; i < h; i++) {
        newPiece[w,i] = new List<PieceType>();
        newRot[w,i] = new List<int>();
      }
      for (int i = 0; i < w; i++) {
        for (int j = 0; j < h; j++) {
          newPiece[i,j] = pieces[i,j];
          newRot[i,j] = rotations[i,j];
        }
      }
      pieces = newPiece;
      rotations = newRot;
      w++;
    }
    if (top) {
      List<PieceType>[,] newPiece = new List<PieceType> [w,h + 1];
      List<int>[,] newRot = new List<int> [w,h + 1];
      for (int i = 0; i < w; i++) {
        newPiece[i,0] = new List<PieceType>();
        newRot[i,0] = new List<int>();
      }
      for (int i = 0; i < w; i++) {
        for (int j = 0; j < h; j++) {
          newPiece[i,j + 1] = pieces[i,j];
          newRot[i,j + 1] = rotations[i,j];
        }
      }
      pieces = newPiece;
      rotations = newRot;
      // Same shift as for the left side, applied to rows.
      this.y++;
      h++;
    }
    if (bottom) {
      List<PieceType>[,] newPiece = new List<PieceType> [w,h + 1];
      List<int>[,] newRot = new List<int> [w,h + 1];
      for (int i = 0; i < w; i++) {
        newPiece[i,h] = new List<PieceType>();
        newRot[i,h] = new List<int>();
      }
      for (int i = 0; i < w; i++) {
        for (int j = 0; j < h; j++) {
          newPiece[i,j] = pieces[i,j];
          newRot[i,j] = rotations[i,j];
        }
      }
      pieces = newPiece;
      rotations = newRot;
      h++;
    }
  }

  /// <summary>
  /// When both E and B appear, the string is treated as a loop and rotated left one character at a
  /// time until it starts with "EB". Every "EB" is then replaced with the start code G. Example:
  /// "SEBS" becomes "EBSS" and then "GSS".
  /// </summary>
  private void PrepareTrackString()
  {
    if (trackString.Contains("E") && trackString.Contains("B")) {
      int count = 0;
      int maxCount = trackString.Length;
      // count++ is evaluated before StartsWith. A failed search therefore makes exactly Length
      // rotations, which returns the string to its original order, and leaves count at Length+1.
      while (count++ < maxCount && !trackString.StartsWith("EB")) {
        trackString = trackString.Substring(1) + trackString[0];
      }
      // Reached only when the search is exhausted; a match exits with count at most Length.
      if (count > maxCount) {
        DAS.Warn("TrackTopologyView.PrepareTrackString", "no start piece found: " + trackString);
        return;
      }
      trackString = trackString.Replace("EB", "G");
    }
  }
}
