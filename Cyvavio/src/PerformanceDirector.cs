/*
 * Measures navigation latency. Every OverdriveButton press records a timestamp. Each finished
 * navigation transition then sends an analytics event, named by source and destination views, with
 * the milliseconds since the last press. Initialize subscribes to
 * GameManager.NavigationController, so it must run once that controller exists.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System;
using Cyvavio.Core.UI.Navigation;

public class PerformanceDirector : IGameDirector {
  public void Initialize()
  {
    OverdriveButton.OnOverdriveButtonPressed += HandleOverdriveButtonClick;
    GameManager.NavigationController.OnTransitionEnded += HandleTransitionEnded;
  }

  /// <summary>
  /// Static, so shared by every instance. Until the first press, latency is measured from when this
  /// class was initialized.
  /// </summary>
  static private DateTime _LastPointerClickTime = DateTime.Now;
  private void HandleOverdriveButtonClick(OverdriveButton button)
  {
    PerformanceDirector._LastPointerClickTime = DateTime.Now;
  }

  private void HandleTransitionEnded(ViewController src, ViewController dest, NavigationDirection dir)
  {
    DateTime timestamp_Current      = DateTime.Now;
    TimeSpan timespan_ClickToNavEnd = timestamp_Current.Subtract( PerformanceDirector._LastPointerClickTime );

    // send latency
    string eventName        = "app.perf.view_latency";
    string eventId          = String.Format( "{0} to {1}", ( src == null ? "nothing": src.Identifier ), ( dest == null ? "nothing": dest.Identifier ) );
    var eventData           = new System.Collections.Generic.Dictionary<string,string>();
    eventData.Add( "$data", timespan_ClickToNavEnd.TotalMilliseconds.ToString() );

    DAS.Event( eventName, eventId, eventData );
  }
}
