/*
 * Keeps a LIFO stack of navigation objects alongside a set of their identifiers, so a membership
 * check is a set lookup rather than a scan of the stack. Push and Pop update both collections
 * together, and Reset clears both, so the set mirrors the identifiers currently on the stack.
 */
namespace Cyvavio.Core.UI.Navigation
{
  using System.Collections.Generic;
  using System.Linq;

  /*****************************************************
   * NavigationStack: stack that supports Contains queries
   *****************************************************/
  public class NavigationStack
  {
    /*****************************************************
     * NavigationStack variables
     *****************************************************/
    private Stack<NavigationObject> _Stack = new Stack<NavigationObject>();
    /// <summary>
    /// Updated together with _Stack on every push, pop and reset; Contains reads only this set.
    /// </summary>
    private HashSet<string> _StackIdentifiers = new HashSet<string>();

    public int Count
    {
      get
      {
        return _Stack.Count;
      }
    }

    /*****************************************************
     * NavigationStack methods
     *****************************************************/
    public bool Contains(string identifier)
    {
      return _StackIdentifiers.Contains(identifier);
    }

    public void Push(NavigationObject navObject)
    {
      _Stack.Push(navObject);
      _StackIdentifiers.Add(navObject.Identifier);
    }

    public NavigationObject Pop()
    {
      // Stack.Pop throws InvalidOperationException on an empty stack, in which case the set is not
      // touched.
      NavigationObject returnValue = _Stack.Pop();
      _StackIdentifiers.Remove(returnValue.Identifier);
      return returnValue;
    }

    public NavigationObject Peek()
    {
      return _Stack.Peek();
    }

    public void Reset()
    {
      _Stack.Clear();
      _StackIdentifiers.Clear();
    }

    /*****************************************************
    * Testing methods
    *****************************************************/
    internal List<NavigationObject> List()
    {
      // Enumerating a Stack yields the top first, so index 0 of the list is the most recently
      // pushed object.
      return _Stack.ToList<NavigationObject>();
    }
  }
}
