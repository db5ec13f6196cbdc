/*
 * Keeps one static table of commander definitions keyed by commander id, filled from engine
 * replies and read by every static lookup here. RefreshCommanderTypes clears
 * IsDataRequestCompleted, registers the delegate's reply handler and sends a request for all
 * commanders. The handler wraps each received engine record in a CommanderType, upserts it into
 * the table and then sets the flag again. Each CommanderType is a read-only view over its engine
 * record: it derives lowercase resource keys from the visual bundle, classifies licence categories
 * and reads star entries by star type. CommanderSorter gives these views a tier-then-order sort.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MG;
using System;
using System.Text;
using System.Runtime.InteropServices;
using Cyvavio.AudioMetaData;
using Cyvavio.AudioMetaData.GameEvent;
using Cyvavio.AudioMetaData.SwitchState;

/// <summary>
/// Orders commanders by Tier ascending, then DisplayOrder ascending; for example tier 1/order 5
/// comes before tier 2/order 0.
/// </summary>
public class CommanderSorter : IComparer<CommanderType> {



    /// <summary>
    /// Tier decides first, and DisplayOrder only breaks ties. Equal tier and order return 0, and
    /// List.Sort is not stable, so such entries may end up in either order.
    /// </summary>
    public int Compare(CommanderType a, CommanderType b) {
        if (a.Tier != b.Tier) {
            return a.Tier.CompareTo(b.Tier);
        }
        return a.DisplayOrder.CompareTo(b.DisplayOrder);
    }


}

public class CommanderType 
{
    /// <summary>
    /// A single static instance of this class is both the subscriber registered with the dispatcher
    /// and the sender of the refresh request.
    /// </summary>
    public class CommanderTypeDelegate
    {

        public CommanderTypeDelegate()
        {
        }

        /// <summary>
        /// Upserts by commander id without clearing, so entries from earlier replies persist.
        /// </summary>
        public void HandleUpdateCommanderInfoCallback(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage message)
        {
            Cyvavio.DriveEngine.ExternalInterface.MetaGame.UpdateCommanderInfo updateCommanderInfoCallback = message.updateCommanderInfoCallback;
            // An empty commanders array stores nothing but still marks the request as completed.
            for (int i = 0; i < updateCommanderInfoCallback.commanders.Length; ++i )
            {
                SetCommanderType(new CommanderType(updateCommanderInfoCallback.commanders[i]));
            }
            // The flag is set only after every entry of the reply is stored, so a reader that sees
            // true also sees the whole reply.
            IsDataRequestCompleted = true;
        }

        public void RefreshCommanderTypes()
        {
            // Clearing the flag first means it turns true only after a reply that arrives for this
            // refresh.
            IsDataRequestCompleted = false;
            // The handler is registered before the request goes out.
            ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(Cyvavio.DriveEngine.ExternalInterface.FromEngineMessage.Tag.updateCommanderInfoCallback, this, this.HandleUpdateCommanderInfoCallback);
            Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage toEngineMessage = new Cyvavio.DriveEngine.ExternalInterface.ToEngineMessage();
            // The request carries no payload beyond the member that is set.
            toEngineMessage.requestCommanderUpdateAll = new CLAD.Void();
            ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(toEngineMessage);
        }
    };

    /// <summary>
    /// Indexed in parallel: entry i of the string keys matches entry i of the resource keys.
    /// </summary>
    public static readonly string[] BADGE_STRING_KEYS			= { "bronze", "silver", "gold" };
    /// <summary>
    /// Entry i here matches entry i of BADGE_STRING_KEYS, so both arrays must keep the same length
    /// and order.
    /// </summary>
    public static readonly string[] BADGE_RESOURCE_KEYS			= { "Icons/ui_rank_bronze", "Icons/ui_rank_silver", "Icons/ui_rank_gold" };
    public static readonly uint COMMANDER_ID_AUTOPILOT			= 45;
    public static readonly uint COMMANDER_TRUCK_PRACTICE_DEFAULT= 51;
    public static readonly uint COMMANDER_CRASHCOURSE_DEFAULT	= 14;

    /// <summary>
    /// Imported from the native DriveEngine library; the string argument uses default P/Invoke
    /// marshaling.
    /// </summary>
    [DllImport("DriveEngine", EntryPoint = "NativeMetaGameCommanderGetIntIdForStringId")]
    private static extern uint NativeMetaGameCommanderGetIntIdForStringId(string stringId);

	/// <summary>
	/// Static and shared by all instances; it is written by the delegate's handler and read by
	/// callers waiting on a refresh.
	/// </summary>
	public static bool IsDataRequestCompleted = false;
    private static CommanderTypeDelegate _delegate = new CommanderTypeDelegate();
	/// <summary>
	/// Keyed by CommanderId, and a later write for the same id replaces the earlier one.
	/// </summary>
	private static Dictionary<uint, CommanderType> CommanderTypeDict = new Dictionary<uint, CommanderType>();
    
    public static uint CommanderDefinitionIdInvalid = 0;

    /// <summary>
    /// Every property reads straight through this record, so array properties return the record's
    /// own arrays.
    /// </summary>
    Cyvavio.DriveEngine.ExternalInterface.MetaGame.Commander _commander;

    /// <summary>
    /// Audio switch group for commanders; GetGameSyncGroup returns this enum member's name.
    /// </summary>
    private const Cyvavio.AudioMetaData.SwitchState.SwitchGroupType _CommanderGameSyncGroup = Cyvavio.AudioMetaData.SwitchState.SwitchGroupType.Commander;

	public CommanderType(Cyvavio.DriveEngine.ExternalInterface.MetaGame.Commander c) {
		this._commander = c; 
	}
	
	public string [] VehicleRestrictions {
		get { return this._commander.vehicleRestrictions; }
	}
    public int OpenPlayUnlockRank
    {
        get { return this._commander.openPlayUnlockRank; }
    }
	
	/// <summary>
	/// Key is bundle/bundle_fullbody lowercased; for visualBundle "Foo" it gives
	/// "foo/foo_fullbody".
	/// </summary>
	public string FullBodyImageResourceKey {
		get 
		{
            string imageBundle = this._commander.visualBundle;
			return (imageBundle + "/" + this._commander.visualBundle + "_fullbody").ToLower();
		}
	}
	
	public string FullBodyPlaceholderResourceKey {
		get {
			// ToLower on an already lowercase literal yields the same text.
			return "placeholder/placeholder_fullbody".ToLower();
		}
	}
	
	public string HeadImageResourceKey {
		get 
		{
			string imageBundle = this._commander.visualBundle;
			// For visualBundle "Foo" this gives "foo/foo_head".
			return (imageBundle + "/" + this._commander.visualBundle + "_head").ToLower();
		}
	}
	
	public string HeadPlaceholderResourceKey {
		get {
			return "placeholder/placeholder_head".ToLower();
		}
	}
	
	public string TorsoLargeImageResourceKey {
		get 
		{
			string imageBundle = this._commander.visualBundle;
			// For visualBundle "Foo" this gives "foo/foo_torso_large".
			return (imageBundle + "/" + this._commander.visualBundle + "_torso_large").ToLower();
		}
	}
	
	public string TorsoLargePlaceholderResourceKey {
		get {
			return "placeholder/placeholder_torso_large".ToLower();
		}
	}
	
	public string AssetBundleName {
		get {
			// The same lowercased bundle name forms the folder part of each image key above.
			return this._commander.visualBundle.ToLower();
		}
	}

    public uint CommanderId {
        get { return this._commander.commanderId; }
    }

    /// <summary>
    /// CommanderSorter uses this as its primary sort key.
    /// </summary>
    public byte Tier {
        get { return this._commander.tier; }
    }

    public uint DisplayOrder {
        get { return this._commander.displayOrder; }
    }

    public uint VehicleLevel {
        get { return this._commander.vehicleLevel; }
    }

    public string Style {
        get { return this._commander.style; }
    }

    public string Description {
        get { return this._commander.description; }
    }

    public bool Selectable {
        get { return this._commander.selectable; }
    }

    public uint PreferenceItemId {
        get { return this._commander.preferenceItemId; }
    }

    public byte PreferenceVehicleId {
        get { return this._commander.preferenceVehicleId; }
    }

    public uint PreferenceGameDefinitionId {
        get { return this._commander.preferenceGameDefinitionId; }
    }

    public int PreferenceValueToReach {
        get { return this._commander.preferenceValueToReach; }
    }

    public int NumStarChallenges {
        // Valid star-type indices for GetStarDescription and GetRewardValues run from 0 to this
        // count minus one.
        get { return this._commander.stars.Length; }
    }

    public string Name {
        get { return this._commander.name; }
    }

    public string FriendlyName {
        get { return this._commander.friendlyName; }
    }

    public string[] Images {
        get { return this._commander.images; }
    }

    public Cyvavio.DriveEngine.ExternalInterface.MetaGame.CommanderStar[] Stars {
        get { return this._commander.stars; }
    }
    
	public string GetGameSyncGroup {
		get { return _CommanderGameSyncGroup.ToString(); }
	}
    
    public string GetGameSyncState {
        // Pairs with GetGameSyncGroup to name an audio switch state.
        get { return this._commander.gameSyncState; }
    }

    /// <summary>
    /// True if any license category is TRUCK, whatever else is listed.
    /// </summary>
    public bool IsTruckCommander {
        get {
           
            // An empty category list falls through to false.
            foreach (var item in _commander.drivingLicenseCategory)
            {
                if (item == Cyvavio.DriveEngine.ExternalInterface.MetaGame.DrivingLicenseCategory.TRUCK)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A truck category overrides car: {CAR, TRUCK} gives false here and true for IsTruckCommander.
    /// </summary>
    public bool IsCarCommander {
        get {
            bool containsCar = false;
            bool containsTruck = false;
            foreach (var item in _commander.drivingLicenseCategory) {
                if (item == Cyvavio.DriveEngine.ExternalInterface.MetaGame.DrivingLicenseCategory.TRUCK) {
                    containsTruck = true;
                }
                if (item == Cyvavio.DriveEngine.ExternalInterface.MetaGame.DrivingLicenseCategory.CAR)
                {
                    containsCar = true;
                }
            }
            // Truck is checked before car, so it takes priority wherever it appears in the list.
            if (containsTruck) {
                return false;
            }
            if (containsCar)
            {
                return true;
            }
            return false;
        } 
    }
    


    /// <summary>
    /// The star type's integer value is used as an array index, so it must be below the length of
    /// stars.
    /// </summary>
    public string GetStarDescription(ECommanderStarType starType) {
        return _commander.stars[(int)starType].description;
    }

    public uint GetRewardValues(ECommanderStarType starType) {
        // This uses the same index rule as GetStarDescription but returns the star's reward value.
        return _commander.stars[(int)starType].rewardValue;
    }

    public static void RefreshCommanderTypes() {
		// The static entry point forwards to the one shared delegate instance.
		CommanderType._delegate.RefreshCommanderTypes();
    }

	public static Dictionary<uint, CommanderType> GetCommanderTypes()
    {
		// The live table is returned, not a copy, so any change a caller makes alters later
		// lookups.
		return CommanderType.CommanderTypeDict;
	}

	public static CommanderType GetCommanderType(uint commanderId)
    {
		// An unknown id yields null instead of the KeyNotFoundException the indexer would throw.
		if(CommanderType.CommanderTypeDict.ContainsKey(commanderId))
        {
			return CommanderType.CommanderTypeDict[commanderId];
		}

		return null;
	}

	public static void SetCommanderType(CommanderType t)
    {
		// Upsert: an existing entry with the same id is overwritten.
		CommanderType.CommanderTypeDict[t.CommanderId] = t;
	}
          
	/// <summary>
	/// A new Random per call is seeded from the clock, so calls close together can repeat a result;
	/// an empty table makes Next(0) return 0 and the index lookup throws.
	/// </summary>
	public static CommanderType GetRandomCommander() 
    {
        System.Random rnd = new System.Random();
        // The keys are copied into a list because a Dictionary cannot be indexed by position.
        var keys = new List<uint>(CommanderType.CommanderTypeDict.Keys);
        // Next(n) returns 0 to n-1; with three keys the index is 0, 1 or 2.
        int randIndex = rnd.Next(keys.Count);

        uint randKey = keys[randIndex];
        CommanderType randomCommander = CommanderType.CommanderTypeDict[randKey];

        return randomCommander;
	}

    /// <summary>
    /// Resolved by the native engine library; the result is only useful if it matches a loaded
    /// commander id.
    /// </summary>
    public static uint GetCommanderIdFromCommanderString(string CommanderIdString)
    {
        return NativeMetaGameCommanderGetIntIdForStringId(CommanderIdString);
    }

    public static CommanderType GetCommanderTypeFromCommanderString(string CommanderIdString)
    {
        uint CommanderId = GetCommanderIdFromCommanderString(CommanderIdString);
        // An id the native lookup returns that is not in the table, for example before any refresh
        // reply, gives null.
        if (CommanderType.CommanderTypeDict.ContainsKey(CommanderId))
        {
            return CommanderType.CommanderTypeDict[CommanderId];
        }
        return null;
    }

    /// <summary>
    /// Each commander is added at most once, since the break stops at its first model of the class
    /// whose name is in its restrictions.
    /// </summary>
    public static List<CommanderType> GetCommanderTypesForVehicleClass(VehicleClass vehicleClass)
    {
        List<CommanderType> matchingCommanderTypes = new List<CommanderType>();
        foreach (KeyValuePair<uint,CommanderType> restriction in CommanderType.CommanderTypeDict)
        {
            // This list is rebuilt for each commander from that commander's restrictions.
            List<string> allowedVehicels = new List<string>();
            // AddRange throws if VehicleRestrictions is null.
            allowedVehicels.AddRange(restriction.Value.VehicleRestrictions);

            // Every pool model is checked for every commander, so the cost grows as commanders
            // times models.
            var modelIds = Cyvavio.Models.VehiclePool.ModelIds;
            foreach (var modelId in modelIds)
            {
                var vehicleType = Cyvavio.Models.Vehicle.GetVehicleType(modelId);

                // Both conditions must hold, and the name is compared with ordinal, case-sensitive
                // string equality.
                if (vehicleType.vehicleClass == vehicleClass && allowedVehicels.Contains(vehicleType.name))
                {
                    matchingCommanderTypes.Add(restriction.Value);
                    break;
                }
            }
        }
        return matchingCommanderTypes;
    }


    public override string ToString() {
        StringBuilder sb = new StringBuilder();
        // Reads Images[1] to Images[3], so an array shorter than four throws here.
        sb.Append("CommanderType - Name " + Name + " - FriendlyName " + FriendlyName + " - CommanderId " + CommanderId + " - DisplayOrder " + DisplayOrder + " - VehicleLevel " + VehicleLevel + " - Style " + Style + " - Description " + Description + " - PreferenceItemId " + PreferenceItemId + " - PreferenceVehicleId " + PreferenceVehicleId + " - PreferenceGameDefinitionId " + PreferenceGameDefinitionId+ " - PreferenceValueToReach " + PreferenceValueToReach + " - Selectable " + Selectable + " - IsTruckCommander " + IsTruckCommander + " - Images [ " + Images[1] + " " + Images[2] + " " + Images[3]+ " ] - StarDescriptions[ " );
        // Closes the bracket opened in the first Append.
        sb.Append("]");
        return sb.ToString();
    }

}
