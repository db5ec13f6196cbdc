using UnityEngine;

public class PopUpComponent : MonoBehaviour
{
  public string[] args = null;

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

  /// <summary>
  /// Removes key wherever it occurs and every space, e.g. ("level 3", "level") gives "3".
  /// </summary>
  protected virtual string GetArgValue( string arg, string key )
  {
    arg = arg.Replace(key, string.Empty);
    arg = arg.Replace(" ", string.Empty);
    return arg;
  }

}
