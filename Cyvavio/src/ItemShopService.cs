/*
 * Connects the item shop UI to the engine through the external interface message dispatcher.
 * Request methods send outgoing messages, and subscribed handlers turn the engine's callbacks into
 * C# events. The shop-items callback also caches the current slots, the commander pick and the
 * reroll index that later calls read. Initialize must run first: it registers the handlers and
 * loads the reroll cost table from JSON, and until then ReRollCost falls back to its defaults.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface;


public class ItemShopService : IService
{
  	public ItemShopService(){
  	}


  	public void Initialize()
  	{
  	    // Each subscription routes one engine callback tag to its handler on this instance.
  	    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.currentShopItemsCallback,
   	                                                                    this, HandleCurrentShopItemsCallback);
  	    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.buyItemCallback,
   	                                                                    this, HandleBuyItemsCallback);
	    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.checkNewItemsCoinShopCallback,
															this, HandleCheckNewCallback);
		 string file = Cyvavio.DriveEngine.Platform.GetPathForResource(kReRollCostsFile);
	  	 string fileStr = System.IO.File.ReadAllText(file);
	  	 var rackFile = new JSONObject(fileStr);

		var rackTable = rackFile.GetField("reroll_cost_table");
		// Each entry maps its reroll_max, cast to short, to its reroll_cost, cast to uint; a
		// repeated reroll_max overwrites the earlier cost.
		foreach (var rackEntry in rackTable.list)
		{
			var rackData = rackEntry.GetField("reroll_max");
			var rackCost = rackEntry.GetField("reroll_cost");

			_ReRollTable[(short)rackData.n] = (uint)rackCost.n;
		}
  	}

	private void HandleCheckNewCallback(FromEngineMessage message) 
	{
		// Forwards only the hasNewItems flag to listeners, if any are attached.
		NewItemsCoinShop hasNewItemsCallback = message.checkNewItemsCoinShopCallback; 

		if (OnCheckNewItemsCallback != null)
		{
			OnCheckNewItemsCallback(hasNewItemsCallback.hasNewItems);
		}
	}
	
	private void HandleCurrentShopItemsCallback(FromEngineMessage message) 
	{
	    CurrentShopItemsCallback shopItemsCallback = message.currentShopItemsCallback; 
		CurrentSlots = shopItemsCallback.slots;

		// Cleared first so a pick from an earlier refresh does not persist when this callback has
		// no commander item.
		CommanderPickItem = null;
		ReRollIndex = (short)(shopItemsCallback.lastRerollIndex + 1); //Engine wants 0 index we want an increment per refresh.

		if (shopItemsCallback.hasCommanderItem)
		{
            CommanderPickItem = shopItemsCallback.commanderPickItem;
		}

		if(OnCurrentShopItemsUpdated != null)
		{
			// The last argument is the engine's timeTilRefresh, passed through unchanged.
			OnCurrentShopItemsUpdated(shopItemsCallback.hasCommanderItem, CommanderPickItem, CurrentSlots, shopItemsCallback.timeTilRefresh);
	    }
	}
	
	private void HandleBuyItemsCallback(FromEngineMessage message) 
	{
		BuyItemCallback buyItemCallback = message.buyItemCallback; 
		
		if(OnBuyItemCallback != null)
		{
		    // Listeners receive the engine's success flag and the slotId it reports, which lets
		    // them match the result to a slot.
		    OnBuyItemCallback(buyItemCallback.success, buyItemCallback.slotId);
		}
	}
	
	public void RequestBuyItem(ItemShopSlot slot)
	{
		// A slot whose id equals COMMANDER_SLOT goes through the commander buy message with its
		// item; every other slot is sent as a regular BuyItem.
		if (slot.slotId == COMMANDER_SLOT)
		{
			RequestBuyCommanderItem(slot.item);
		}
		else
		{
			ToEngineMessage message = new ToEngineMessage();
	  	    message.buyItem = new BuyItem(slot);
	  	    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
		}
	}

	public void RequestBuyCommanderItem(ItemShopItem item)
	{
		ToEngineMessage message = new ToEngineMessage();
	  	message.buyCommanderItem = new BuyCommanderItem(item);
	  	ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
	}

   public void RequestCurrentShopItems()
   {
      ToEngineMessage message = new ToEngineMessage();
  	  // This overload always sends true with a zero time value; the DateTime overload sends false
  	  // with a computed value.
  	  message.requestCurrentShopItems = new RequestCurrentItems(GetCommanderIdForNextMission(), true, 0);
  	  ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
   }

	public void RequestCurrentShopItems(System.DateTime alternateDay)
	   {
		  ToEngineMessage message = new ToEngineMessage();
		  // The value is the whole seconds between the date and 1970-01-01, with the fraction
		  // dropped by the cast; for example, 1970-01-02 gives 86400.
		  ulong daySinceEpoch = (ulong)alternateDay.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;

		  message.requestCurrentShopItems = new RequestCurrentItems(GetCommanderIdForNextMission(), false, daySinceEpoch);
		  ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
	   }

	/// <summary>
	/// Reads the next mission id from the local profile, looks up that mission in the current
	/// campaign, and returns its commander's id.
	/// </summary>
	private uint GetCommanderIdForNextMission()
	{
		string nextMissionId = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MissionData.NextMissionId;
		CommanderType currentCommander = CampaignData.CurrentCampaign.GetMission(nextMissionId).Commander;
     
		return currentCommander.CommanderId;
	}

    public void CheckHasNewItems()
    {
       ToEngineMessage message = new ToEngineMessage(); 
       message.checkCoinShop = new CLAD.Void();
       ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    }

    public void MarkItemsSeen()
    {
       ToEngineMessage message = new ToEngineMessage();
       message.seenCoinShop = new CLAD.Void();
       ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
   }
	
	/// <summary>
	/// Sends a reroll only when the local profile's coins cover ReRollCost, and returns whether it
	/// sent one; ReRollCost is computed again for the message with the same ReRollIndex.
	/// </summary>
	public bool Reroll()
	{
		bool hasCoins = ReRollCost <= Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().Coins;
		if(hasCoins){
		   ToEngineMessage message = new ToEngineMessage();
		   message.reRoll = new ReRoll(ReRollCost, ReRollIndex);
		   ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
	   }
		return hasCoins;
	}

	/// <summary>
	/// Gets the re roll cost.
	/// </summary>
	/// <value>The re roll cost.</value>
	public uint ReRollCost
	{
		get
		{
			// Sorting the keys lets the loop pick the smallest tier at or above ReRollIndex. With
			// keys -1, 3 and 6 and ReRollIndex 4, the match is 6; with ReRollIndex 7, no key fits
			// and match stays -1.
			short match = -1; //The -1 index is the default table found in the data file.
			List<short> orderedTable = _ReRollTable.Keys.ToList();
			orderedTable.Sort();
			for(int i = 0; i < orderedTable.Count; ++i){
				if(ReRollIndex <= orderedTable[i]){
					match = orderedTable[i];
					break;
				}
			}
			
			if(_ReRollTable.ContainsKey(match))
			{
				return _ReRollTable[match];
			}

			// Reached when match was not found, which happens when the table is empty.
			if(_ReRollTable.ContainsKey(-1))
		{
				return _ReRollTable[-1];
			}
			
			// Used only when the table has no matching tier and no -1 entry, for example before
			// Initialize has loaded it.
			return DefaultReRollCost;
		}
	}

  	/// <summary>
  	/// These three values are set only by the shop-items callback and are read by ReRollCost and
  	/// Reroll.
  	/// </summary>
  	public ItemShopSlot[] 	  CurrentSlots { get; private set; }
  	public CommanderPickItem  CommanderPickItem {get; private set;}
	public short 			  ReRollIndex {get; private set;}

	// event for notifying anyone who needs to know that the current shop items have been updated
  	public event System.Action<bool, CommanderPickItem, ItemShopSlot[], ulong> OnCurrentShopItemsUpdated;
   	public event System.Action<bool, string> OnBuyItemCallback;
   	public event System.Action<bool> OnCheckNewItemsCallback;
    public const  string 	  COMMANDER_SLOT = "commanderSlot";
  	private const  string 	  kReRollCostsFile = "basestation/config/gameData/ItemShopReroll.json";
  	private const  uint 	  DefaultReRollCost = 10000;
    /// <summary>
    /// Keys are reroll_max tiers from the JSON file, and values are the coin cost for that tier.
    /// </summary>
    private Dictionary<short, uint> _ReRollTable = new Dictionary<short, uint>();
}
