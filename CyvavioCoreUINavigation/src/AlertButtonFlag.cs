/*
 * Bit flags for alert buttons, so several buttons combine in one value.
 */
namespace Cyvavio.Core.UI.Navigation
{
  [System.Flags]
  public enum AlertButtonFlag
  {
    OK     = 1 << 0,
    Cancel = 1 << 1,
    Close  = 1 << 2
  }
}
