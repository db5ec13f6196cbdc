/*
 * Every frame, reads the rewind's current time and its oldest-to-latest range from native
 * DriveEngine calls. It then writes them into a Text found on this object or a parent.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.UI;

public class RewindTime : MonoBehaviour {

  private Text parentText;

  [DllImport ("DriveEngine")]
  private static extern double UnityWorldVizRewindCurrentTime();

  [DllImport ("DriveEngine")]
  private static extern double UnityWorldVizRewindLatestTime();

  [DllImport ("DriveEngine")]
  private static extern double UnityWorldVizRewindOldestTime();

  void Start() {
    parentText = GetComponentInParent<Text>();
    if (parentText == null) {
      DAS.Error("WorldVizRewindTime.BadParent", "This script can only be assigned to texts");
    }
  }

  /// <summary>
  /// The #0.00 format keeps two decimals and at least one leading digit, e.g. 0.5 becomes "0.50"
  /// and 12.345 becomes "12.35".
  /// </summary>
  void Update() {
    string s = string.Format("CurrentTime: {0:#0.00}" +
                             "\nTimeRange: {1:#0.00}~{2:#0.00}", 
                             UnityWorldVizRewindCurrentTime(), 
                             UnityWorldVizRewindOldestTime(), 
                             UnityWorldVizRewindLatestTime());
    parentText.text = s;
  }
}
