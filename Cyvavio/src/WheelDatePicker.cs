using System;
using UnityEngine;

/// <summary>
/// A date picker of turning wheels (day, month, year). The picked date is in date; each time the
/// wheels land on a new date ValueChange is raised.
/// </summary>
public class WheelDatePicker : MonoBehaviour {
  public event Action ValueChange;

  private DateTime _Date = DateTime.Today;

  public DateTime date {
    get { return _Date; }
    set {
      if (_Date == value.Date) {
        return;
      }
      _Date = value.Date;
      if (ValueChange != null) {
        ValueChange();
      }
    }
  }
}
