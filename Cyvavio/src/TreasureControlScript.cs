/*
 * Runs the post-match prize pick. Awake copies the lobby's player results, wires every object
 * tagged TreasureBox, and enables the boxes only if the local player has rank 0. Each enabled box
 * click draws a prize weighted by level and reveals other random prizes in the remaining boxes.
 * Only the first pick is granted to the profile, and the reset button re-hides the boxes for
 * further picks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cyvavio.Bridge;
using Cyvavio;

public class TreasureControlScript : MainThreadBehaviour
{
    List<TreasureBoxScript> treasureScripts;
    public Button continueButton;
    public Button resetButton;

    public Text mainLabel;
    GameLobbyData currLobbyData;
    Dictionary<uint, GamePlayerResultData> ResultsCloneData;
    GamePlayerResultData LocalPlayerResults;
    bool prizeGranted;

  protected override void Awake()
  {
    base.Awake();

    currLobbyData = Cyvavio.ApplicationServices.GameService.CurrentLobbyData;

    // Clone the players data because data reset can occur on GameOver
    ResultsCloneData = new Dictionary<uint, GamePlayerResultData>();
    treasureScripts = new List<TreasureBoxScript>();

    CloneResultData();
    // The local player id must be among the lobby's slot players, otherwise this indexer throws.
    LocalPlayerResults = ResultsCloneData[(uint)Cyvavio.ApplicationServices.PlayerService.MyPlayerId];

    // find all treasure scripts
    int i = 0;
    foreach (GameObject ob in GameObject.FindGameObjectsWithTag("TreasureBox"))
    {
      TreasureBoxScript script = ob.GetComponent<TreasureBoxScript>();
      if (script)
      {
        treasureScripts.Add(script);
        script.button.onClick.AddListener(delegate { TreasureBoxClicked(); });
        // Only objects that carry a TreasureBoxScript get a tag, so tags run 0 to n-1 without
        // gaps, in the order FindGameObjectsWithTag returns them.
        script.boxtag = i++;
        script.label.text = string.Empty;
      }
    }

    if (DidWin())
    {
      mainLabel.text = "Pick a prize!";
      // Kept hidden until a box has been picked; TreasureBoxClicked shows it.
      resetButton.gameObject.SetActive(false);
      resetButton.onClick.AddListener(delegate { ResetPrizes(); });
    }else{
      mainLabel.text = "Win a match to earn a prize... loser.";
      foreach (TreasureBoxScript script in treasureScripts)
      {
        script.button.interactable = false;
        script.image.color = new Color(1, 1, 1, 0.5f);
        resetButton.gameObject.SetActive(false);
      }
    }
  }

  public bool DidWin()
	{
		bool win = false;
		if (LocalPlayerResults.Rank == 0)
		{
			win = true;
		}
    return win;
  }

  private void CloneResultData()
  {
    foreach (GamePlayerData player in currLobbyData.SlotPlayers.Values)
    {
      // Keyed by GamePlayerId so the local player's entry can be found by MyPlayerId.
      ResultsCloneData.Add((uint)player.GamePlayerId, GamePlayerResultData.Clone(player.Result));
    }
  }

  private void ResetPrizes()
  {
    foreach (TreasureBoxScript script in treasureScripts)
    {
      script.label.text = string.Empty;
      script.label.color = new Color(1, 1, 1, 1);
      script.image.color = new Color(1, 1, 1, 1);
      script.image.SetSpriteFromKey("sprites/question_block");
      script.button.interactable = true;
    }
    resetButton.gameObject.SetActive(false);
  }

  object GetRandomPrizeWithInfo(out string prizeName, out string prizeImageName)
  {
    object prize = GetRandomPrize();
    if (prize is GameUpgradeGen2)
    {
      GameUpgradeGen2 upgrade = (GameUpgradeGen2)prize;
      prizeName = upgrade.Name;
      prizeImageName = upgrade.ImageName;
    }
    else
    {
      GameItem item = (GameItem)prize;
      prizeName = item.ItemName;
      prizeImageName = item.ImageName;
    }

    return prize;
  }
  
  private void TreasureBoxClicked()
  {
    GameObject tempGO = EventSystem.current.currentSelectedGameObject;
    // The clicked button must be a direct child of its box's GameObject for this lookup to find
    // the box.
    TreasureBoxScript box = tempGO.transform.parent.GetComponent<TreasureBoxScript>();
    int winningBoxTag = box.boxtag;

    string prizeName;
    string prizeImageName;
    object prize = GetRandomPrizeWithInfo(out prizeName, out prizeImageName);
    // Only this prize is added to the inventory, and only for the first pick.
    if (!prizeGranted)
    {
      if (prize is GameUpgradeGen2)
      {
        Cyvavio.ApplicationServices.ProfileService.AddUpgradeToInventory(((GameUpgradeGen2)prize).UpgradeDefId);
      }else{
        Cyvavio.ApplicationServices.ProfileService.AddItemToInventory(((GameItem)prize).ItemType);
      }
      prizeGranted = true;
    }
    
    RevealPrizeInBox(box, prizeName, prizeImageName);

    mainLabel.text = "You Won " + prizeName + "!";

    resetButton.gameObject.SetActive(true);

    foreach (TreasureBoxScript script in treasureScripts)
    {
      if (script.boxtag != winningBoxTag)
      {
        // Prizes for the other boxes are drawn independently, for display only, and are never
        // granted.
        GetRandomPrizeWithInfo(out prizeName, out prizeImageName);
        RevealPrizeInBox(script, prizeName, prizeImageName);
        script.image.color = new Color(1, 1, 1, 0.5f);
        script.label.color = new Color(1, 1, 1, 0.5f);
      }
    }
  }

  void RevealPrizeInBox(TreasureBoxScript box, string name, string imageName)
  {
    box.image.SetSpriteFromKey("ItemDetailImages/" + imageName);
    box.label.text = name;
    box.button.interactable = false;
  }

  //helper functions
  object GetRandomPrize()
  {
    var upgrades = GameUpgradeGen2.GetAllUpgrades().Values;
    var items = GameItem.GetItems();

    //find total items
    uint totalItemCount = 0;
    foreach (var upgrade in upgrades)
    {
      // Each entry's Level acts as its weight; with upgrades of level 2 and 1 and one item of
      // level 3, the total is 6.
      totalItemCount += upgrade.Level;
    }
    foreach (var item in items)
    {
      totalItemCount += item.Level;
    }

    //here's your random index
    int randIndex = Random.Range(0, (int)totalItemCount);

    //now let's find the item at this index
    totalItemCount = 0;
    foreach (var upgrade in upgrades)
    {
      totalItemCount += upgrade.Level;
      // Running sums there are 2, 3 and 6: randIndex 0 or 1 picks the first upgrade, 2 the second,
      // and 3 to 5 the item.
      if (totalItemCount > randIndex)
      {
        return upgrade;
      }
    }

    foreach (var item in items)
    {
      totalItemCount += item.Level;
      if (totalItemCount > randIndex)
      {
        return item;
      }
    }

    // Reached only when every level is zero, so no running sum can exceed the index.
    return null;
  }
}
