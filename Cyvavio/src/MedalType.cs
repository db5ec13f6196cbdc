using System;
using System.Collections.Generic;
using System.Linq;


using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;


/// <summary>
/// Wraps one medal definition and keeps static lookup tables of enabled medals.
/// </summary>
public class MedalType {

  #region Delegates

  // delegate used to remove circular dependency with ExternalMessage.
  private class MedalTypeDelegate {
    public MedalTypeDelegate() {
    }

    ///
    /// a callback for when the medal definitions come through from the engine
    /// 
    public void HandleMedalUpdateCallback(FromEngineMessage message) {
      UpdateMedals list = message.updateMedals;
      DAS.Debug("MedalTypeDelegate.receivedMedals", "count = " + list.medals.Length);

      for (int i = 0; i < list.medals.Length; ++i) {
        // Disabled medals are skipped, so they are absent from both the dictionary and the sorted
        // list.
        if (list.medals[i].isEnabled) 
          MedalType.SetMedalType(list.medals[i]);
      }
      // All further sorting should include this order as preceding criteria
      MedalType.SortedMedalTypeList.Sort(
          delegate (MedalType x, MedalType y) {
            return x.SortOrder.CompareTo(y.SortOrder);
          }
      );
      // Set only after sorting, so readers polling the flag get an ordered list.
      MedalType.IsDataRequestCompleted = true;

    }

    public void RefreshMedalTypes() {
      MedalType.IsDataRequestCompleted = false;
      // we are now able to send messages to dispatcher
      ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.updateMedals, this, this.HandleMedalUpdateCallback);

      // request updated medal data
      ToEngineMessage msg = new ToEngineMessage();
      msg.requestMedalUpdateAll = new CLAD.Void();
      ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(msg);
    }
  }

  // self pointing singleton: creates new medals on the fly as needed.
  private static Dictionary<uint, MedalType> MedalTypeDict = new Dictionary<uint, MedalType>();
  // for processing different messages.
  private static MedalTypeDelegate _delegate = new MedalTypeDelegate();

  // bool to keep track of whether the medalTypes have been received from engine
  public static bool IsDataRequestCompleted = false;

  // get medals as they should be sorted out in engine
  private static List<MedalType> SortedMedalTypeList = new List<MedalType>();
 
  #endregion
   
   #region Members

  /// this is a flatbuffer object, which has the minimum to reduce the
  /// flatbuffer message size sent from the engine to the device.
  private Medal _medal; 

  public MedalType(Medal m) {
    _medal = m;
  }

  public UInt32 MedalId {
    get { return _medal.Id;}
  }

  public string Name {
    get {
      return _medal.name;
    }
  }

  public string Image {
    get { 
      return _medal.image;
    }
  }

  public string Description {
    get {
      return _medal.description;
    }
  }

  public UInt32 Reward {
    get { 
      return _medal.reward; 
    }
  }

  public Boolean IsTrophy {
    get { return _medal.isTrophy;}
  }

  public uint SortOrder {
    get { return _medal.sortOrder; }
  }

  public Boolean IsEnabled {
    get { return _medal.isEnabled;}
  }

  public override string ToString() {
    string medalstr = "Medal type [" + MedalId.ToString();
    medalstr += "][" + Name;
    medalstr += "]; Description [" + Description;
    medalstr += "]; Image [" + Image;
    medalstr += "]; Reward [" + Reward.ToString();
    medalstr += "]; IsTrophy [" + IsTrophy.ToString();
    medalstr += "]; SortOrder [" + SortOrder.ToString();
    medalstr += "]; IsEnabled [" + IsEnabled.ToString();
    medalstr += "];";

    return medalstr;
  }

  #endregion

  #region Methods

  public static MedalType GetMedalType(UInt32 medalTypeId) {
    // Unknown or disabled ids give null.
    if (!MedalTypeDict.ContainsKey(medalTypeId)) {
      return null;
    }
    return MedalTypeDict[medalTypeId];
  }

  /// create a sparse list 
  public static List<MedalData> GetListFromArrays(uint[] ids, uint[] counts, uint size) {
    List<MedalData> retVal = new List<MedalData>();
    for (uint i =0; i < size; ++i) {
      MedalType type = GetMedalType( ids[i]);
      if (type != null){
        MedalData d = new MedalData();
        d.Count = counts[i];
        d.Type = type;
        retVal.Add(d);
      }
    }
    return retVal;
  }
  /// 
  /// returns a dictionary of all the medal types we know about.
  /// 
  public static Dictionary<UInt32, MedalType> GetMedalTypes() {
    return MedalTypeDict;
  }

  public static List<MedalType> GetSortedMedalList () {
    return SortedMedalTypeList;
  }

  ///
  /// factory method. use to set/update medal type collection
  /// 
  public static void SetMedalType(Medal m) {
    MedalType g = new MedalType(m);
    DAS.Debug("MedalType.SetMedalType", g.ToString());
    MedalTypeDict[g.MedalId] = g;
    // Like the dictionary, this list replaces by id, so it holds one entry per id.
    MedalType.SortedMedalTypeList.RemoveAll(x => x.MedalId == g.MedalId);
    MedalType.SortedMedalTypeList.Add (g);
  }

  ///
  /// refresh data from engine
  ///   
  public static void RefreshMedalTypes() {
    _delegate.RefreshMedalTypes();
  }
#endregion
}
