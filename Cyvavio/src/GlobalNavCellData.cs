/*
 * Serializable per-row settings for the navigation menu: label, icon key, badge type, the button's
 * event name, and the destination view with how to reach it.
 */
using UnityEngine;
using System;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;

[Serializable]
public class GlobalNavCellData
{
  public string DASEventName;
  public string CellLabelText;
  public string CellIconImageKey;
  /// <summary>
  /// Lowercased and compared with the GlobalNavCellBinding badge constants when bound.
  /// </summary>
  public string BadgeType;
  /// <summary>
  /// When empty, selecting the row only hides the menu.
  /// </summary>
  public string DestinationViewName;
  public NavigationType TransitionType;
}
