using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The app's log: levelled messages (Debug, Info, Warn, Error) and analytics events. Each line names
/// where it comes from and goes to Unity's log. Events carry a value and optional data; globals set
/// with SetGlobal (e.g. "$group") ride along with every event until cleared with an empty value.
/// </summary>
public static class DAS {
  public const int PriorityDebug = 0;
  public const int PriorityInfo = 1;
  public const int PriorityWarn = 2;
  public const int PriorityError = 3;

  private static readonly Dictionary<string, string> _Globals = new Dictionary<string, string>();

  /// <summary>The funnel id the engine gave this session; EventWithFunnelIdAsGroup sends it as "$group".</summary>
  public static string FunnelId = string.Empty;

  /// <summary>Off when the player opted out of data reporting: events are then dropped.</summary>
  public static bool EventsEnabled = true;

  public static void Debug(object source, string message) { PrintLn(PriorityDebug, source, message); }
  public static void Info(object source, string message) { PrintLn(PriorityInfo, source, message); }
  public static void Warn(object source, string message) { PrintLn(PriorityWarn, source, message); }
  public static void Error(object source, string message) { PrintLn(PriorityError, source, message); }

  public static void PrintLn(int priority, object source, string message) {
    var line = "[" + Name(priority) + "] " + source + ": " + message;
    if (priority >= PriorityError) {
      UnityEngine.Debug.LogError(line);
    } else if (priority == PriorityWarn) {
      UnityEngine.Debug.LogWarning(line);
    } else {
      UnityEngine.Debug.Log(line);
    }
  }

  public static void Event(string eventName, string eventValue) { Event(eventName, eventValue, null); }

  public static void Event(string eventName, string eventValue, Dictionary<string, string> data) {
    if (!EventsEnabled) {
      return;
    }
    var sb = new StringBuilder("[Event] ").Append(eventName).Append(" = ").Append(eventValue);
    foreach (var g in _Globals) {
      if (data == null || !data.ContainsKey(g.Key)) {
        sb.Append(' ').Append(g.Key).Append('=').Append(g.Value);
      }
    }
    if (data != null) {
      foreach (var d in data) {
        sb.Append(' ').Append(d.Key).Append('=').Append(d.Value);
      }
    }
    UnityEngine.Debug.Log(sb.ToString());
  }

  public static void EventWithFunnelIdAsGroup(string eventName, string eventValue, Dictionary<string, string> data) {
    var withGroup = data == null ? new Dictionary<string, string>() : new Dictionary<string, string>(data);
    withGroup["$group"] = FunnelId;
    Event(eventName, eventValue, withGroup);
  }

  /// <summary>Sets a value sent with every later event; an empty value removes it.</summary>
  public static void SetGlobal(string key, string value) {
    if (string.IsNullOrEmpty(value)) {
      _Globals.Remove(key);
    } else {
      _Globals[key] = value;
    }
  }

  private static string Name(int priority) {
    switch (priority) {
      case PriorityDebug: return "Debug";
      case PriorityInfo: return "Info";
      case PriorityWarn: return "Warn";
      default: return "Error";
    }
  }

  /// <summary>The same event without extra data.</summary>
  public static void EventWithFunnelIdAsGroup(string eventName, string eventValue) {
    EventWithFunnelIdAsGroup(eventName, eventValue, null);
  }

  /// <summary>A debug line with the source alone.</summary>
  public static void Debug(object source) { Debug(source, string.Empty); }
}
