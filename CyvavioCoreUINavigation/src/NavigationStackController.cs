/*
 * Drives navigation over nested storyboards. Each storyboard owns its own NavigationStack, and
 * pushing a storyboard onto the current one's stack links it through Parent and makes it current,
 * so the active view is the top of the innermost storyboard's stack. Every operation first zeroes
 * StackSizeDelta and then adjusts it as entries are pushed or popped, which leaves the net change
 * of that one operation for callers to read. Pops go through GeneralPop, which climbs to the
 * parent when a storyboard empties. Pushes go through GeneralPush after checking that the
 * identifier is not already anywhere in the chain.
 */
namespace Cyvavio.Core.UI.Navigation
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text.RegularExpressions;
  using UnityEngine;

  /*****************************************************
   * NavigationStackController: A stack data structure
   * that contains NavigationObjects
   *****************************************************/
  public class NavigationStackController
  {
    /*****************************************************
     * NavigationStackController variables
     *****************************************************/
    private Dictionary<string, NavigationObject> _NavigationMap;
    private NavigationStoryboard _RootStoryboard;
    private NavigationStoryboard _CurrentStoryboard;

    /*****************************************************
     * Constructor
     *****************************************************/
    internal NavigationStackController(string initial, string jsonContent)
    {
      // Every later lookup resolves identifiers through this map, so an identifier always yields
      // the same shared object instance, which may be pushed, popped and pushed again.
      _NavigationMap = NavigationDataLoader.LoadFromJSON(jsonContent);
      // Throws KeyNotFoundException if initial is missing. If initial names something other than a
      // storyboard, the cast yields null and the following lines throw.
      _RootStoryboard = _NavigationMap[initial] as NavigationStoryboard;
      _CurrentStoryboard = _RootStoryboard;
      // Called for its side effect: a storyboard's GetPrefabName pushes its Initial object onto
      // its own stack, which gives Current a top to peek.
      _CurrentStoryboard.GetPrefabName();
    }

    internal NavigationView Current
    {
      get
      {
        return _CurrentStoryboard.Current as NavigationView;
      }
    }

    internal string CurrentPrefabName
    {
      get
      {
        return this.Current.PrefabName;
      }
    }

    internal bool IsAtInitialView
    {
      get
      {
        // True when only the root storyboard's first entry remains, e.g. root stack [Home] with no
        // nested storyboard; every guarded pop path stops here.
        return (
          _CurrentStoryboard == _RootStoryboard &&
          _CurrentStoryboard.NavigationStack.Count == 1
        );
      }
    }

    /// <summary>
    /// Net change in entries from the most recent operation. Entering a storyboard counts +1 even
    /// though two entries are pushed: the storyboard itself and its initial object.
    /// </summary>
    internal int StackSizeDelta { get; private set; }

    // Depth of 1 means _CurrentStoryboard == _RootStoryboard;
    internal int Depth
    {
      get
      {
        // Walks Parent links up to the root, e.g. root → S1 → S2 gives 3.
        int depth = 1;
        NavigationStoryboard currentStoryboard = _CurrentStoryboard;
        while (currentStoryboard.Parent != null)
        {
          currentStoryboard = currentStoryboard.Parent;
          depth++;
        }
        return depth;
      }
    }

    internal int CurrentSize
    {
      get
      {
        return _CurrentStoryboard.NavigationStack.Count;
      }
    }

    internal Dictionary<string, NavigationObject> NavigationMap
    {
      get
      {
        return _NavigationMap;
      }
    }

    /*****************************************************
     * NavigationStackController Path Parser
     *
     * Example of a path: "[A]:B/C/[D]:E"
     *****************************************************/
    internal List<NavigationObject> GetNavigationObjectsFromPath(string path)
    {
      List<NavigationObject> navigationObjects = new List<NavigationObject>();
      string allowedCharacters = @"A-Za-z0-9_"; // Allow word character(s)
      // After substitution, the pattern requires a bracketed identifier and a colon at the start
      // and a plain identifier at the end. For example, "[A]:B" and "[A]:B/C/[D]:E" match, while a
      // bare "B" or a trailing "/" fails.
      string specifiedPattern =
        @"^((\[[###ALLOWED###]+\]:){1}|(\[[###ALLOWED###]+\]:([###ALLOWED###]+/)+)+(\[[###ALLOWED###]+\]:)?)[###ALLOWED###]+$";
      string regexPattern = specifiedPattern.Replace("###ALLOWED###", allowedCharacters);
      Regex regex = new Regex(regexPattern);

      Match match = regex.Match(path);
      bool success = false;
      if (match.Success)
      {
        success = ParseNavigationObjectsFromPath(path, navigationObjects);
      }
      else
      {
        Debug.LogWarning("path string {" + path + "} does not match the required regex URL pattern!");
      }

      return (success) ? navigationObjects : new List<NavigationObject>();
    }

    private bool ParseNavigationObjectsFromPath(string path, List<NavigationObject> navigationObjects)
    {
      int colonIndex = path.IndexOf(":");
      int forwardSlashIndex = path.IndexOf("/");

      bool colonFound = colonIndex >= 0;
      bool forwardSlashFound = forwardSlashIndex >= 0;

      // we want to parse the path seperator (either colon or forward slash) first
      // so need to check the beginning of the path index first and evaluate appropriately
      if (!colonFound)
      {
        // Using MaxValue for a missing separator lets Math.Min below pick whichever separator is
        // present.
        colonIndex = System.Int32.MaxValue;
      }
      if (!forwardSlashFound)
      {
        forwardSlashIndex = System.Int32.MaxValue;
      }

      // leaf of path tree reached, parse remaining string as nav object's identifier
      if (!colonFound && !forwardSlashFound)
      {
        NavigationObject navigationObject = null;
        // An empty remainder makes the whole parse fail. An unknown identifier still adds null and
        // the parse succeeds.
        if (path != "")
        {
          _NavigationMap.TryGetValue(path, out navigationObject);
          navigationObjects.Add(navigationObject);
          return true;
        }
        else
        {
          return false;
        }
      }
      else
      {
        // Trace for "[A]:B/C/[D]:E": the segments "[A]", "B", "C" and "[D]" are split off in turn,
        // then the leaf "E", giving A, B, C, D, E.
        int minIndex = Math.Min(colonIndex, forwardSlashIndex);
        string identifier = path.Substring(0, minIndex);
        string remainingPath = path.Substring(minIndex + 1);

        NavigationObject navigationObject = null;

        if (colonIndex < forwardSlashIndex)
        {
          // A colon before any slash means the segment is in the bracketed form "[X]", so both
          // ends are trimmed; a segment ended by a slash is used as is.
          identifier = identifier.Substring(1, identifier.Length - 2); // remove the "[" and "]" chars
        }

        // note: if no navigationObject for specified identifier, just add null into navigationObjects
        _NavigationMap.TryGetValue(identifier, out navigationObject);
        navigationObjects.Add(navigationObject);

        return ParseNavigationObjectsFromPath(remainingPath, navigationObjects);
      }
    }

    /*****************************************************
     * NavigationStackController: main operator methods
     *
     * REQUIRES:
     *  The identifier exists in the NavigationMap
     *
     * RETURNS:
     *  true if the operation succeeds
     *  false if the operation failed
     *****************************************************/
    internal void Reset(string identifier)
    {
      // StackSizeDelta tallies only the pops below; the push of the new root's initial object is
      // not counted.
      StackSizeDelta = 0;
      // Unwinds every nested storyboard and view until only the old root's first entry remains.
      RepeatedPop(() => { return true; });
      // Removes that last entry, which the guarded pop paths never remove.
      _CurrentStoryboard.NavigationStack.Reset();
      _RootStoryboard = _NavigationMap[identifier] as NavigationStoryboard;
      // Cleared because GeneralPush may have set Parent when this storyboard was earlier pushed
      // under another one.
      _RootStoryboard.Parent = null;
      _CurrentStoryboard = _RootStoryboard;
      _CurrentStoryboard.GetPrefabName();
    }

    internal bool Pop()
    {
      StackSizeDelta = 0;
      if (IsAtInitialView)
      {
        return false;
      }

      GeneralPop();
      return true;
    }

    internal bool PopStoryboard()
    {
      StackSizeDelta = 0;
      if (_CurrentStoryboard == _RootStoryboard)
      {
        return false;
      }

      // Empties the current storyboard. The last removal is not counted because GeneralPop below
      // counts the storyboard's own entry instead. For example, with stack [V2, V3] the delta is
      // -1 here, then -1 again when the parent's entry is popped, -2 in all.
      while (_CurrentStoryboard.NavigationStack.Count > 0)
      {
        _CurrentStoryboard.NavigationStack.Pop();
        if (_CurrentStoryboard.NavigationStack.Count != 0)
        {
          StackSizeDelta--;
        }
      }

      _CurrentStoryboard = _CurrentStoryboard.Parent;
      // Removes the storyboard's entry from the parent's stack, and climbs further if that empties
      // the parent too.
      GeneralPop();

      return true;
    }

    internal bool Pop(int numberToPop)
    {
      StackSizeDelta = 0;
      if (numberToPop <= 0)
      {
        return false;
      }

      // The condition post-decrements, so n=2 checks 2>0 and 1>0 and then stops at 0>0. That gives
      // two pops at most, fewer if the initial view is reached; exiting a storyboard counts as one
      // pop.
      return RepeatedPop(() => { return 0 < numberToPop--; });
    }

    internal bool Pop(string identifier)
    {
      StackSizeDelta = 0;
      if (Current.Identifier == identifier)
      {
        return false;
      }

      // Pops until that identifier is current. If it is not on the stack at all, this unwinds to
      // the initial view and still returns true.
      return RepeatedPop(() => { return Current.Identifier != identifier; });
    }

    private bool RepeatedPop(Func<bool> popCondition)
    {
      bool isActionTaken = false;
      while (popCondition() && !IsAtInitialView)
      {
        isActionTaken = true;
        GeneralPop();
      }
      return isActionTaken;
    }

    private void GeneralPop()
    {
      _CurrentStoryboard.NavigationStack.Pop();
      StackSizeDelta--;

      // An emptied storyboard is left behind: control moves to its parent, the -1 is undone, and
      // the recursive call pops the storyboard's entry from the parent. For example, parent [V1,
      // S] with S holding [V2] ends as parent [V1], a net delta of -1.
      if (_CurrentStoryboard.NavigationStack.Count == 0)
      {
        _CurrentStoryboard = _CurrentStoryboard.Parent;
        StackSizeDelta++;
        GeneralPop();
      }
    }

    internal bool Segue(string identifier)
    {
      StackSizeDelta = 0;
      // Rejects an identifier that is already active anywhere in the storyboard chain.
      if (NavigationStackContains(identifier))
      {
        return false;
      }

      // Segue only follows a neighbor of the current view, whereas Push below requires the
      // IsPushable flag instead.
      if (_NavigationMap.ContainsKey(identifier) &&
          Current.Neighbors.Any(navObject => (navObject.Identifier == identifier)))
      {
        GeneralPush(identifier);
        return true;
      }

      return false;
    }

    internal bool Push(string identifier)
    {
      StackSizeDelta = 0;
      if (NavigationStackContains(identifier))
      {
        return false;
      }

      if (_NavigationMap.ContainsKey(identifier) && _NavigationMap[identifier].IsPushable)
      {
        GeneralPush(identifier);
        return true;
      }

      return false;
    }

    private void GeneralPush(string identifier)
    {
      NavigationObject navObject = _NavigationMap[identifier];
      navObject.GetPrefabName(); // Force_generate PrefabName

      // For a storyboard, the GetPrefabName call above has already pushed its Initial onto its own
      // stack, so after switching to it, Current resolves to that initial object.
      _CurrentStoryboard.NavigationStack.Push(navObject);
      StackSizeDelta++;
      if (navObject is NavigationStoryboard)
      {
        NavigationStoryboard storyboard = navObject as NavigationStoryboard;
        // Reassigned on every entry, since the same map instance can be pushed from different
        // storyboards.
        storyboard.Parent = _CurrentStoryboard;
        _CurrentStoryboard = storyboard;
      }
    }

    private bool NavigationStackContains(string identifier)
    {
      NavigationStoryboard currentStoryboard = _CurrentStoryboard;
      while (currentStoryboard != null)
      {
        // Storyboard identifiers are checked too, because the root has no entry on any stack.
        // Rejecting duplicates keeps a shared map instance from being entered twice and having its
        // Parent reassigned.
        if ((currentStoryboard.Identifier == identifier) ||
            (currentStoryboard.NavigationStack.Contains(identifier)))
        {
          return true;
        }
        currentStoryboard = currentStoryboard.Parent;
      }

      return false;
    }

    /*****************************************************
     * TESTING METHODS
     *****************************************************/
    internal string Print()
    {
      NavigationStoryboard currentStoryboard = _CurrentStoryboard;
      string stackString = "";
      // Lists from the innermost storyboard outward, each stack top first, each followed by its
      // storyboard's identifier.
      while (currentStoryboard != null)
      {
        foreach (NavigationObject navObject in currentStoryboard.NavigationStack.List())
        {
          stackString += "NavigationObject: " + navObject.Identifier + "\n";
        }
        stackString += "Storyboard: " + currentStoryboard.Identifier + "\n";
        currentStoryboard = currentStoryboard.Parent;
      }
      return stackString;
    }
  }
}
