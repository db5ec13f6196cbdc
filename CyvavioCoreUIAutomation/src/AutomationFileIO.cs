/*
 * Wraps one path on disk for the automation system: a step script to read, a results log to append
 * to, or a screenshot folder. Start must set the path before any other call is made. Step scripts
 * hold one step per line in StepBuilder's storage form, with embedded newlines escaped as a
 * backslash followed by 'n' so each step stays on one line. ReadFileEvents reverses that escape
 * and skips lines starting with '#'.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyvavio.Core.UI.Automation
{
  public class AutomationFileIO
  {
    private const string COMMENT_CHARACTER = "#";

    public struct FileEventStruct
    {
      public List<AutomationStep> eventList;
      public string userID;
    }

    private string _File = "";

    public AutomationFileIO() {
    }

    public void Start(string filePath) {
      _File = filePath;
    }

    /// <summary>
    /// Truncates the file to zero bytes, creating it if it is absent.
    /// </summary>
    public void Clear() {
      File.WriteAllBytes(_File, Encoding.ASCII.GetBytes(""));
    }

    public void WriteResults(List<AutomationStep> eventList) {
      foreach (AutomationStep step in eventList) {
        string resultsString = StepBuilder.ResultString(step);
        File.AppendAllText(_File, resultsString.Replace("\n", "\\n") + "\n");
      }
    }

    public List<AutomationStep> ReadFileEvents() {
      List<AutomationStep> eventList = new List<AutomationStep>();
      string[] events = File.ReadAllLines(_File);
      foreach (string anEvent in events) {
        if (anEvent.StartsWith(COMMENT_CHARACTER)) {
         continue;
        }
        AutomationStep userEvent = StepBuilder.BuildFromStorage(anEvent.Replace("\\n", "\n"));
        eventList.Add(userEvent);
      }
      return eventList;
    }

    /// <summary>
    /// Returns false without writing when no path was set, when obj is null, or when no registered
    /// step type accepts obj.
    /// </summary>
    public bool WriteEvent(float timePassed, object obj, string extraInfo = "") {
      if (_File == "" || obj == null) {
        return false;
      }

      AutomationStep step = StepBuilder.BuildFromObj(timePassed, obj, extraInfo);
      if (step != null) {
        File.AppendAllText(_File, StepBuilder.StorageString(step).Replace("\n", "\\n") + "\n");
        return true;
      }
          
      return false;
    }

    /// <summary>
    /// Treats the stored path as a directory.
    /// </summary>
    public void CreateFolder() {
      string filePath = _File;
      if(!Directory.Exists(filePath)) {
        Directory.CreateDirectory(filePath);
      }
    }

    /// <summary>
    /// Needs an Automation instance to exist, since the capture runs as its coroutine.
    /// </summary>
    public void TakeScreenshot(int stepNumber) {
      string filePath = _File;
      Automation.Instance.TakeScreenshot(filePath, stepNumber);
    }
  }
}
