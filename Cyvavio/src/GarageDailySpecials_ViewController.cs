/*
 * View controller for the garage daily specials that only runs the base load step; its three
 * private hooks are empty.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class GarageDailySpecials_ViewController : ViewController {

  protected override void OnLoad() {
    base.OnLoad();
  }

  private void ViewPop() {

  }

  private void ViewPush() {

  }

  private void ViewPushTarget() {

  }
}
