using UnityEngine;
using UnityEngine.UI;

// to control how a parameter is displayed on a game object.

public class DevParameterCell : MonoBehaviour {
  /// <summary>
  /// Label shows the parameter name and Input holds the value that can be edited.
  /// </summary>
  public Text Label;
  public InputField Input;
}
