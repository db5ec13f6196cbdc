using UnityEngine;

/// <summary>
/// Empty scoreboard component; neither method does anything yet.
/// </summary>
public class sb_Gamepad_Scoreboard_View : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
