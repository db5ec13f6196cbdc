/*
 * Signature of an alert button callback, given the alert and the pressed button's flag.
 */
namespace Cyvavio.Core.UI.Navigation
{
  public delegate void AlertActionDelegate(AlertView alertView, AlertButtonFlag result);
}
