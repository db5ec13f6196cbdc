/*
 * Named states of an animation, from its initial state to completed.
 */
namespace Cyvavio.Core.UI.Navigation
{
  public enum AnimationState
  {
    Initial,
    Running,
    Stopped,
    Completed
  }
}
