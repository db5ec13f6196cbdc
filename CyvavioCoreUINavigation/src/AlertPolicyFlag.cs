/*
 * Bit flags for alert handling; AlertQueue.Transition removes queued alerts lacking Persist.
 */
namespace Cyvavio.Core.UI.Navigation
{
  using System.Collections;
  using System.Collections.Generic;

  [System.Flags]
  public enum AlertPolicyFlag
  {
    Default = 0,
    Queue = 1 << 0,
    Persist = 1 << 1
  }
}
