/*
 * Display data for one game mode: its name, image, icon and background keys, and its tint colour.
 */
using UnityEngine;

public class GameModeCellUI
{
  public string      Name        = string.Empty;
  public string      Image       = string.Empty;
  public string      Icon        = string.Empty;
  public string      Background  = string.Empty;
  public Color       Color       = new Color(0, 0, 0);
}
