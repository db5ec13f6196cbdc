using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;

namespace Cyvavio.Dev {
  /// <summary>
  /// Lets a tester pick one state of a game sync group. The list fills only once both
  /// GameSyncGroupName and Loader are set, in either order.
  /// </summary>
  public class Soundboard_GameSyncStateSelect_ViewController : ViewController {
    [SerializeField]
    private ListView _GroupStatList;
    [SerializeField]
    private Text _GroupTitle;
    [SerializeField]
    private Button _CloseButton;

    private string _GameSyncGroupName;

    // this is the index of the state that was most recently set by the game.
    public int GameSyncStateIndex;

    private AudioGameSyncDataLoader _Loader;
    // this represents the currently highlighted index in the list - could change without sending the A.S some audiostate event
    public System.Action<int> DidUpdateStateIndex;

    public string GameSyncGroupName {
      get {
        return _GameSyncGroupName;
      }
      set {
        _GameSyncGroupName = value;

        if(_GroupTitle != null) {
          _GroupTitle.text = "Game Sync Group: " + _GameSyncGroupName;
        }

        ReloadList();
      }
    }

    public AudioGameSyncDataLoader Loader {
      set {
        _Loader = value;
        ReloadList();
      }
    }

    private void ReloadList() {
      // Both setters call this, so the list fills on whichever of the two values arrives second.
      bool hasNecessaryData = GameSyncGroupName != null && _Loader != null;

      if(!hasNecessaryData) {
        // no worries the loader will load and call us back
        return;
      }

      System.Collections.Generic.List<string> group = null;
      // A group name the loader does not know leaves the list as it was.
      if(_Loader.GameSyncGroupStates.TryGetValue(GameSyncGroupName, out group)) {
        if(_GroupStatList != null) {
          Soundboard_GameSyncStateSelect_DataSouce groupDS = _GroupStatList.DataSource as Soundboard_GameSyncStateSelect_DataSouce;
          groupDS.GroupStates = group;

          // this happens only after the load is complete
          // it the user of the cellbindlng that for N list items, they must also register an action
          // for ever cell. There are enough failsafes in this viewControler to ensure this condition is met
          // otherwise listview will throw an exception
          Soundboard_GameSyncStateSelect_CellBinding groupCB = _GroupStatList.CellBinding as Soundboard_GameSyncStateSelect_CellBinding;
          // Assigning rather than adding replaces the handler on each reload, so one press fires
          // only one callback.
          groupCB.DidPressCellAction = (int idx) => {
            // i.e. the user has selected an index and game needs to be notified
            if(DidUpdateStateIndex != null) {
              DidUpdateStateIndex(idx);
            }

            // Picking a state always closes this screen, after DidUpdateStateIndex has been told.
            CloseView();
          };

          // always do this after data source and cellbinding is handled.
          // use IndexPath 0 here since we only show one Group.
          _GroupStatList.SelectItemAtIndexPath(new IndexPath(0, (uint)GameSyncStateIndex)); 
        }
      }
    }

    private void Start() {
      if(_CloseButton != null) {
        _CloseButton.onClick.AddListener(() => {
          CloseView();
        });
      }
    }

    private void CloseView() {
      DismissViewController();
    }
  }
}
