/*
 * Lets a UI event perform the segue whose identifier is key.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class StoryboardViewController_Design : ViewController {

  public void performClickWithKey(string key)
  {
    PerformSegueWithIdentifier (key);
  }

}
