using UnityEngine;
using Cyvavio.UI;

/// <summary>
/// Holds a ViewController reference assigned in the Inspector.
/// </summary>
public class NewGuyTest : MonoBehaviour {

  public ViewController ViewController;
}
