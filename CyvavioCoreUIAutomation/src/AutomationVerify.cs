/*
 * Base for replay components that act on an identifier plus an optional data string and return
 * whether the target was found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Cyvavio.Core.UI.Automation {
  public abstract class AutomationVerify : MonoBehaviour {
    public abstract bool InvokeVerify(string identify, string data = "");
  }
}
