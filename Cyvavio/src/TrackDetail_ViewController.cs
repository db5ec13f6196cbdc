/*
 * Navigation view controller whose load step only calls the base, and whose three private handlers
 * have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;

public class TrackDetail_ViewController : Cyvavio.Core.UI.Navigation.ViewController {
  protected override void OnLoad()
  {
    base.OnLoad();
  }

  private void ViewPop()
  {
  }

  private void ViewPush()
  {
  }

  private void ViewPushTarget()
  {
  }
}
