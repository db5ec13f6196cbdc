/*
 * Component that exposes a single public, serialized ViewController field.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class NewGuyTest : MonoBehaviour {

  public ViewController ViewController;
}
