using UnityEngine;
using UnityEngine.UI;
using QualeLia;

/// <summary>
/// Inspector-wired references only; Start and Update do nothing.
/// </summary>
public class FirmwareListCell : QualeLiaViewCell {

  public Button button;
  public Text text;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
