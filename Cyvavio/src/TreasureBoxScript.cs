using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One prize box. TreasureControlScript assigns boxtag and fills the image and label at runtime.
/// </summary>
public class TreasureBoxScript : MonoBehaviour {

  public Button button;
  public int boxtag;
  public OverdriveImage image;
  public Text label;

  // Use this for initialization
  void Start () {
  
  }
  
  // Update is called once per frame
  void Update () {
  
  }
}
