/*
 * Holds one label and value Text pair for a debug row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ODDevRow : MonoBehaviour {

  public Text Label;
  public Text Value;
}
