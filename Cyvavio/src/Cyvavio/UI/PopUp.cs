/*
 * Keeps one shared manager that builds popup prefabs by component type and tracks them for bulk
 * show, hide and destroy. Create looks up a resource path for the requested type and loads the
 * prefab through ResourceCache. It clones the prefab inactive under the object tagged RootCanvas,
 * sets args, calls Initialize, optionally calls Show, and records the popup. The other methods
 * walk that list, and KillAll destroys every tracked popup and then empties it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Cyvavio.UI
{
  public class PopUp
  {
    // Singleton instance
    private static PopUp _sInstance = null;
    /// <summary>
    /// Builds the manager on first access and returns that same instance afterwards.
    /// </summary>
    public static PopUp sInstance
    {
      get {
        if( _sInstance == null )
        {
          _sInstance = new PopUp();
        }
        return _sInstance;
      }
    }

    /// <summary>
    /// Every popup made by Create, in creation order, until KillAll clears the list.
    /// </summary>
    private List<PopUpComponent> _PopUps = null;
    /// <summary>
    /// Maps a popup component type to its resource path; Create throws KeyNotFoundException for a
    /// type not listed here.
    /// </summary>
    private Dictionary<Type, string> _PopUpTypeToResourceKey = null;
    public bool CanShowNoInternetPopUp = true;

    // Collection of all available popups to create
    public PopUp()
    {
      _PopUps = new List<PopUpComponent>();
      // A popup type must be registered in this table before Create can build it.
      _PopUpTypeToResourceKey = new Dictionary<Type, string> { {typeof(DynamicDownload_PopUp),       "PopUpUI/DynamicDownload_PopUp"},
                                                               {typeof(GenericOk_PopUp),             "PopUpUI/GenericOk_PopUp"},
                                                               {typeof(ComplexOk_PopUp),             "PopUpUI/ComplexOk_PopUp"},
                                                               {typeof(TrucksDontJump_PopUp),        "PopUpUI/TrucksDontJump_PopUp"},
                                                               {typeof(X52IceConnected_PopUp),       "PopUpUI/X52IceConnected_PopUp"},
                                                               {typeof(OpenPlayLockedCharacter_PopUp),   "PopUpUI/OpenPlayLockedCharacter_PopUp"},
                                                               {typeof(GarageUpgradeNeeded_PopUp),   "PopUpUI/GarageUpgradeNeeded_PopUp"}, };
    }

    public void Create<PopUpType>( bool startVisible, string[] args = null ) where PopUpType : PopUpComponent
    {
      string popUpPath = _PopUpTypeToResourceKey[typeof(PopUpType)];
      var popUpTemp = ResourceCache.sInstance.LoadAsset<GameObject>( popUpPath );
      // Deactivating the loaded prefab makes each clone start inactive, so a popup stays hidden
      // until Show unless startVisible is set.
      popUpTemp.SetActive(false);
      var newPopUp = UnityEngine.Object.Instantiate(popUpTemp);
      var rootCanvasUI = GameObject.FindGameObjectWithTag("RootCanvas");
      // Passing false keeps the prefab's local layout relative to the canvas, and moving it to
      // last sibling draws it above earlier canvas children.
      newPopUp.transform.SetParent(rootCanvasUI.transform, false);
      newPopUp.transform.SetAsLastSibling();

      var popUpScript = newPopUp.GetComponent<PopUpComponent>();
      popUpScript.args = args;
      // Initialize runs after args is assigned, so an override can read them.
      popUpScript.Initialize();

      if( startVisible )
      {
        popUpScript.Show();
      }

      // Hidden popups are tracked too, so a later ShowAll reveals them.
      _PopUps.Add(popUpScript);
    }

    public void ShowAll()
    {
      for( int i = 0; i < _PopUps.Count; i++ )
      {
        _PopUps[i].Show();
      }
    }

    public void ShowAllOfType<PopUpType>() where PopUpType : PopUpComponent
    {
      for( int i = 0; i < _PopUps.Count; i++ )
      {
        // The type matches only when the popup's own GameObject carries a PopUpType component.
        var popUpToShow = _PopUps[i].GetComponent<PopUpType>();
        if( popUpToShow != null )
        {
          _PopUps[i].Show();
        }
      }  
    }

    public void HideAll()
    {
      for( int i = 0; i < _PopUps.Count; i++ )
      {
        _PopUps[i].Hide();
      }
    }

    public void HideAllOfType<PopUpType>() where PopUpType : PopUpComponent
    {
      for( int i = 0; i < _PopUps.Count; i++ )
      {
        var popUpToHide = _PopUps[i].GetComponent<PopUpType>();
        if( popUpToHide != null )
        {
          _PopUps[i].Hide();
        }
      }
    }

    public void KillAll()
    {
      for( int i = 0; i < _PopUps.Count; i++ )
      {
        _PopUps[i].Kill();
      }
      // The list is emptied after destroying so later bulk calls never reach destroyed objects.
      _PopUps.Clear();
    }
  }
}
