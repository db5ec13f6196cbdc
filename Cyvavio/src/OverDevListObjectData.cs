/*
 * Holds the label and button of one list entry, plus game, score and vehicle values stored on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverDevListObjectData : MonoBehaviour {

  public Text TextLabel;
  public Button ListObjectButton;

  public GameType storedType;
  public uint gameTypeScore;
  public ulong vehicleID;
  public string vehicleType;
  public uint commanderID;

  public void Setup(string label) {
    TextLabel.text = label;
  }
}
