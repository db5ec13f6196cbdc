/*
 * Alert priority levels; AlertQueue.Dequeue returns higher values before lower ones.
 */
namespace Cyvavio.Core.UI.Navigation
{
  public enum AlertPriority
  {
    Low    = 0,
    Medium = 1,
    High   = 2
  }
}
