/*
 * Component holding one inspector-set flag, AllowConfigure, with no behaviour of its own.
 */
using Cyvavio.Core;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.MatchService;
using UnityEngine;
using UnityEngine.UI;

public class NavBarBlade : MonoBehaviour
{
  public bool AllowConfigure;
}
