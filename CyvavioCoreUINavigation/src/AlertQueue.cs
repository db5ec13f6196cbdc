namespace Cyvavio.Core.UI.Navigation
{
  using System;
  using System.Collections.Generic;
  using UnityEngine;

  public class AlertQueue
  {
    // Alerts are queued in FIFO order per priority.
    // Alerts with higher priority will be shown first.
    // On transition, non-persistent alerts are deleted.
    private List<AlertDescription> _Queue = new List<AlertDescription>();

    public AlertQueue() { }

    /// <summary>
    /// The loop runs backwards so RemoveAt does not shift entries that have not been checked yet.
    /// </summary>
    public void Transition()
    {
      // Erase non-persistent alerts
      for (int i = _Queue.Count - 1; i >= 0; i--)
      {
        if ((_Queue[i].PolicyFlags & AlertPolicyFlag.Persist) == 0)
        {
          _Queue.RemoveAt(i);
        }
      }
    }

    public bool Enqueue(AlertDescription description, bool duplicate = false)
    {
      if (description == null)
      {
        return false;
      }

      // Contains uses reference equality here, so an equal but separate description is always
      // accepted.
      if (_Queue.Contains(description))
      {
        if (duplicate)
        {
          // make a copy
          description = new AlertDescription(description);
        }
        else {
          return false;
        }
      }

      // The list is re-sorted after every add, so Dequeue can always take the last element.
      _Queue.Add(description);

      // Sort the list descending, the most important
      // alerts at the end 
      // Sort order: Priority, TimeStamp
      _Queue.Sort(delegate (AlertDescription x, AlertDescription y)
                  {
                    int res = 0;
                    if (x.Priority == y.Priority)
                    {
                      // oldest timestamps are at the end
                      res = y.TimeStamp.CompareTo( x.TimeStamp );
                    }else{
                      // Higher priority sorts toward the end: a High alert, value 2, comes after a
                      // Low alert, value 0, and is dequeued first.
                      res = (x.Priority < y.Priority) ? -1 : 1;
                    }
                    return res;
                  });

      return true;
    }

    public AlertDescription Dequeue()
    {
      if (_Queue.Count > 0)
      {
        var desc = _Queue[_Queue.Count-1];
        _Queue.RemoveAt(_Queue.Count - 1);
        return desc;
      }
      return null;
    }

    public void Clear()
    {
      _Queue.Clear();
    }

    public int Count
    {
      get
      {
        return _Queue.Count;
      }
    }
  }
}
