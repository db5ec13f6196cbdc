/*
 * A storyboard is a navigation object that owns its own NavigationStack and links to the enclosing
 * storyboard through Parent; its Current is the top of that stack. Calling GetPrefabName pushes
 * the Initial object and reports that object's prefab name, so each call adds another entry.
 */
namespace Cyvavio.Core.UI.Navigation
{
  using System.Collections.Generic;

  /*****************************************************
   * NavigationStoryboard
   *****************************************************/
  public class NavigationStoryboard : NavigationObject
  {
    /*****************************************************
     * NavigationStoryboard variables
     *****************************************************/
    public List<NavigationObject> Nodes = new List<NavigationObject>();
    public NavigationStack NavigationStack = new NavigationStack();

    /*****************************************************
     * NavigationStoryboard properties
     *****************************************************/
    private NavigationStoryboard mParent;
    private string mInitial;

    public NavigationStoryboard Parent
    {
      get
      {
        return mParent;
      }
      set
      {
        mParent = value;
      }
    }

    public string Initial
    {
      get
      {
        return mInitial;
      }
      set
      {
        mInitial = value;
      }
    }

    public NavigationObject Current
    {
      get
      {
        // Stack.Peek throws InvalidOperationException when the stack is empty, e.g. before
        // GetPrefabName has run.
        return this.NavigationStack.Peek();
      }
    }

    /*****************************************************
     * NavigationStoryboard methods
     *****************************************************/
    public override string GetPrefabName()
    {
      // Throws if Initial is not a key in NavigationMap. If the object found is itself a
      // storyboard, its own override runs next and pushes its initial as well.
      NavigationObject navObject = NavigationMap[Initial];
      this.NavigationStack.Push(navObject);
      return navObject.GetPrefabName();
    }
  }
}
