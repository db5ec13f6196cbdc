/*
 * Exposes a single UI Text field, Number, for other code to set.
 */
using UnityEngine;

namespace Cyvavio.UI {
  public class CyvavioBadgeCell : BaseBehaviour {

    public UnityEngine.UI.Text Number;
  }
}
