/*
 * Holds the UI references and player id for one slot; ResetSlot returns both labels to their
 * placeholder prompts and clears the id to NO_PLAYER_ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverDevPlayerSlot : MonoBehaviour {
  public Button PlayerButton;
  public Button VehicleButton;

  public Text PlayerNameText;
  public Text VehicleNameText;

  public byte SlotId;

  // The AI/human playing in this slot
  public uint gamePlayerID = GamePlayerData.NO_PLAYER_ID;

  public static string ADD_PLAYER_TEXT = "(ADD PLAYER)";
  public static string ADD_VEHICLE_TEXT = "(NEEDS VEHICLE)";

  public void ResetSlot() {
    VehicleNameText.text = ADD_VEHICLE_TEXT;
    PlayerNameText.text = ADD_PLAYER_TEXT;
    gamePlayerID = GamePlayerData.NO_PLAYER_ID;
  }
}
