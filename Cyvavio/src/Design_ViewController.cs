/*
 * Lets a UI event instantiate the assigned prefab and present the copy modally; with no prefab
 * assigned, the call does nothing.
 */
using System;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class Design_ViewController : ViewController {

  public ViewController modalVCPrefab;

  public void presentModalVC()
  {
    if (modalVCPrefab != null)
    {
      ViewController vc = UnityEngine.Object.Instantiate(modalVCPrefab);


      PresentModalViewController (vc);
    }
  }
}
