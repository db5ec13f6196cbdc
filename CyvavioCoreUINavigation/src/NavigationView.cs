/*
 * A view is a navigation object that holds a prefab name and the list of objects reachable from it
 * by segue. Its GetPrefabName only returns the stored name, unlike a storyboard's, which also
 * pushes onto a stack.
 */
namespace Cyvavio.Core.UI.Navigation
{
  using System.Collections.Generic;
  using System.Linq;

  public class NavigationView : NavigationObject
  {
    /*****************************************************
     * NavigationView variables
     *****************************************************/
    public List<NavigationObject> Neighbors = new List<NavigationObject>();

    /*****************************************************
     * NavigationView properties
     *****************************************************/
    private string mPrefabName;

    public string PrefabName
    {
      get
      {
        return mPrefabName;
      }
      set
      {
        mPrefabName = value;
      }
    }

    /*****************************************************
     * NavigationView methods
     *****************************************************/
    public bool HasNeighbor(string identifier)
    {
      // Matches on Identifier, so any instance with an equal identifier counts as a neighbor.
      return Neighbors.Any((NavigationObject navigableObject) => (navigableObject.Identifier == identifier));
    }

    public override string GetPrefabName()
    {
      return PrefabName;
    }
  }
}
