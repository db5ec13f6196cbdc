/*
 * Plain data for one tab: its title and whether a banner shows.
 */
using UnityEngine;

public class TabBarItem
{
  ///   Visuals
  public string TabTitle;
  public bool ShouldShowBanner;
}
