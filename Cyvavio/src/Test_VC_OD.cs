/*
 * Each time the view transitions in, this wires every button under the child named "Links" so that
 * a click performs the segue whose identifier is that button's label text.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine.UI;

public class Test_VC_OD : ViewController {
  protected override void WillTransitionIn() {
    base.WillTransitionIn();
    Button[] buttons = gameObject.transform.Find("Links").transform.GetComponentsInChildren<Button>();
    foreach (Button b in buttons) {
      string link = b.GetComponentInChildren<Text>().text;
      b.onClick.AddListener(() => {
        PerformSegueWithIdentifier(link);
      });
    }
  }
}
