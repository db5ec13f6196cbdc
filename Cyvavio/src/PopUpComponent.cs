/*
 * Base behaviour for popups: Show and Hide toggle the object's active state, and Kill destroys it.
 */
using UnityEngine;

public class PopUpComponent : MonoBehaviour
{
  public string[] args = null;

  /// <summary>Called once the popup's args are set, before it shows.</summary>
  public virtual void Initialize()
  {
  }

  public virtual void Show()
  {
    this.gameObject.SetActive(true);
  }

  public virtual void Hide()
  {
    this.gameObject.SetActive(false);
  }

  public virtual void Kill()
  {
    GameObject.Destroy(this.gameObject);
  }

  protected virtual string GetArgValue( string arg, string key )
  {
    // Strips every occurrence of key and then all spaces; for example "count: 3" with key "count:"
    // becomes "3".
    arg = arg.Replace(key, string.Empty);
    arg = arg.Replace(" ", string.Empty);
    return arg;
  }

}
