/*
 * View controller whose only addition is its user feedback modal field, cast by the service.
 */
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI.UserFeedback;

public class UserFeedbackModalViewController : ViewController
{
  public UserFeedbackModal UserFeedbackModalBase;
}
