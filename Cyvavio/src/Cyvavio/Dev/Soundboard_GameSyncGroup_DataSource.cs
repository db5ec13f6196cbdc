using System.Collections.Generic;
using System.Linq;
using Cyvavio.UI;
using Cyvavio.Core.UI;

namespace Cyvavio.Dev
{
	/// <summary>
	/// Holds each game sync group name and the index of its currently chosen state.
	/// </summary>
	public class Soundboard_GameSyncGroup_DataSource : DataSource
	{
	  // Data loader providing information about the game sync groups.
	  private AudioGameSyncDataLoader _Loader;
	  
    // List of game sync group names.
	  private List<string> _GroupNames;
		
    // Current answer for any filled game sync group name.
	  private Dictionary<string, int> _GroupCurrentState;

	  public const int kInvalidGroupState = -1;
	  /// <summary>
	  /// Returns kInvalidGroupState when there is no loader or the group is unknown.
	  /// </summary>
	  public int GetStateIdxForGameSyncGroup( string groupName ) {
	    int groupState;
	    if( (_GroupCurrentState == null) ||
	        !_GroupCurrentState.TryGetValue( groupName, out groupState ) ) {
	      return kInvalidGroupState;
      }
      return groupState;
	  }

	  /// <summary>
	  /// Rejects unknown groups and indexes at or past the group's state count. On success the view
	  /// is told to refresh.
	  /// </summary>
	  public bool SetStateIdxForGameSyncGroup( string groupName, int idx ) {
      if( (_GroupCurrentState != null) &&
          _GroupCurrentState.ContainsKey( groupName ) &&
          _Loader.GameSyncGroupStates[groupName].Count > idx ) {
        _GroupCurrentState[groupName] = idx;
        DataDidUpdate();
        return true;
      }
      return false;
	  }

	  public string GetGameGroupNameAtIndexPath( IndexPath indexPath ) {
	    return _GroupNames[(int)indexPath.Item];
	  }

	  /// <summary>
	  /// The JSON is loaded here only if the loader has not loaded yet. Every group starts at state
	  /// 0, which exists because the loader drops groups with no states.
	  /// </summary>
	  public AudioGameSyncDataLoader Loader {
	    set {
	      _Loader = value;
	      _GroupNames = null;
	      _GroupCurrentState = null;
	      if ( _Loader != null) {
	        if ( _Loader.GameSyncGroupStates == null ) {
	          // Load the loader at this point.
	          _Loader.LoadJsonData();
	        }
	        _GroupNames = _Loader.GameSyncGroupStates.Keys.ToList();
	        _GroupCurrentState = new Dictionary<string, int>();
	        foreach( string name in _GroupNames ) {
            _GroupCurrentState.Add( name, 0 );
	        }
        }
	    }
	  }

	  #region DataSource overrides

	  /// <summary>
	  /// Returns number of items in this particular section of the list.
	  /// </summary>
	  /// <returns>The number of items.</returns>
	  /// <param name="section">Index of the section in the view.</param>
	  public override uint NumberOfItems(uint section)
	  {
	    if (_GroupNames == null) return 0;
	    return (uint)_GroupNames.Count;
	  }

	  /// <summary>
	  /// Returns the object for a given index path in the view.
	  /// </summary>
	  /// <returns>The at index path.</returns>
	  /// <param name="indexPath">Index path in the CVE.</param>
	  public override object ObjectAtIndexPath(IndexPath indexPath)
	  {
	    if (_GroupNames == null) return null;

	    // Row text is "group - state". The state part is empty if the loader no longer has the
	    // group.
	    string gameSyncGroupName = _GroupNames[(int)indexPath.Item];
	    string currState = null;
	    List<string> gameSyncGroups;
	    if ( _Loader.GameSyncGroupStates.TryGetValue(gameSyncGroupName, out gameSyncGroups) ) {
        int idx = _GroupCurrentState[gameSyncGroupName];
        currState = gameSyncGroups[idx];
      }
	    return gameSyncGroupName + " - " + currState;
	  }
	  
	  #endregion
	}
}
