/*
 * Plain holder for a notification's title, message and two button labels. ToString prints each
 * field with its label on one line.
 */
using Cyvavio.DriveEngine.ExternalInterface;

public class PushNotification {

  public string Title;

  public string Message;

  public string DismissButtonText;

  public string ActionButtonText;

  /// <summary>
  /// A null field prints as nothing after its label.
  /// </summary>
  public override string ToString() {
    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
    stringBuilder.Append("Title: " + Title);
    stringBuilder.Append(" Message: " + Message);
    stringBuilder.Append(" DismissButtonText: " + DismissButtonText);
    stringBuilder.Append(" ActionButtonText: " + ActionButtonText);
    return stringBuilder.ToString();
  }
}
