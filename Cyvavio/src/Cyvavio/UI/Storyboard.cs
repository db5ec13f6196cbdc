using System.Collections.Generic;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;

namespace Cyvavio.UI
{
  /// <summary>
  /// A navigation controller whose screens and segues are described in code: subclasses add their
  /// nodes in LoadStoryboard. On load it shows its initial node (or the node a
  /// storyboard-to-storyboard segue entered it at); screens move with PerformSegueWithIdentifier.
  /// </summary>
  public class Storyboard : NavigationController
  {
    private readonly Dictionary<string, StoryboardNode> _Nodes = new Dictionary<string, StoryboardNode>();
    private StoryboardNode _InitialNode = null;
    private bool _StoryboardLoaded = false;
    private string _EntryNodeIdentifier = null;

    public Storyboard() : base()
    {
    }

    /// <summary>Subclasses describe their nodes here.</summary>
    protected virtual void LoadStoryboard() { }

    protected void SetInitialNode(StoryboardNode node)
    {
      _InitialNode = node;
      AddStoryboardNode(node);
    }

    protected void AddStoryboardNode(StoryboardNode node)
    {
      _Nodes[node.Identifier] = node;
    }

    private void EnsureStoryboardLoaded()
    {
      if (!_StoryboardLoaded)
      {
        _StoryboardLoaded = true;
        LoadStoryboard();
      }
    }

    public StoryboardNode GetStoryboardNode(string identifier)
    {
      EnsureStoryboardLoaded();
      StoryboardNode node = null;
      if (identifier != null)
      {
        _Nodes.TryGetValue(identifier, out node);
      }
      return node;
    }

    protected override void OnLoad()
    {
      base.OnLoad();
      // Its screens, alerts by description and modals in containers as NavigationController.Initialize makes them, its
      // screens beneath its bar.
      InitializeContainers(transform).SetAsFirstSibling();
      EnsureStoryboardLoaded();
      if (ViewControllerCount() == 0)
      {
        string identifier = _EntryNodeIdentifier != null ? _EntryNodeIdentifier : (_InitialNode != null ? _InitialNode.Identifier : null);
        ViewController vc = identifier != null ? InstantiateViewControllerWithIdentifier(identifier) : null;
        if (vc != null)
        {
          PushViewController(vc, SegueAnimationTransition.AnimationType.Fade, 0.0f);
        }
      }
    }

    /// <summary>
    /// Makes the screen of the node with that identifier from its prefab; it belongs to this
    /// storyboard but is not shown yet.
    /// </summary>
    public ViewController InstantiateViewControllerWithIdentifier(string identifier)
    {
      StoryboardNode node = GetStoryboardNode(identifier);
      if (node == null)
      {
        Debug.LogError("Storyboard.InstantiateViewControllerWithIdentifier: " + GetType().Name + " has no node " + identifier);
        return null;
      }
      GameObject instance = PrefabLoader.Instance.InstantiatePrefab(node.PrefabName);
      if (instance == null)
      {
        return null;
      }
      ViewController vc = instance.GetComponent<ViewController>();
      if (vc == null)
      {
        Debug.LogError("Storyboard.InstantiateViewControllerWithIdentifier: prefab " + node.PrefabName + " has no ViewController");
        Destroy(instance);
        return null;
      }
      vc.Storyboard = this;
      vc.StoryboardIdentifier = identifier;
      return vc;
    }

    /// <summary>
    /// Performs the segue with that identifier from source's node: an exit segue is handed to the
    /// storyboard above (one that no node holds is popped from the controller that pushed it),
    /// Forward pushes the destination and Reverse goes back to it, made anew (a storyboard on its
    /// initial node, or on the node a storyboard-to-storyboard segue names).
    /// </summary>
    public void PerformSegue(ViewController source, string identifier)
    {
      StoryboardNode node = GetStoryboardNode(source.StoryboardIdentifier);
      StoryboardSegueDescription description = node != null ? node.GetSegueDescription(identifier) : null;
      if (description == null)
      {
        Debug.LogError("Storyboard.PerformSegue: node " + source.StoryboardIdentifier + " of " + GetType().Name + " has no segue " + identifier);
        return;
      }

      if (description is StoryboardExitSegueDescription)
      {
        string exitIdentifier = ((StoryboardExitSegueDescription)description).ExitSegueIdentifier;
        if (Storyboard == null && NavigationController != null && NavigationController != this)
        {
          // Pushed by its prefab, no node holds it: it leaves the controller that pushed it.
          NavigationController.PopViewController(description.AnimationType);
          return;
        }
        if (Storyboard == null)
        {
          Debug.LogWarning("Storyboard.PerformSegue: " + GetType().Name + " has no parent storyboard for exit " + exitIdentifier);
          return;
        }
        PerformSegueWithIdentifier(exitIdentifier);
        return;
      }

      string subNode = description is StoryboardToStoryboardSegueDescription
        ? ((StoryboardToStoryboardSegueDescription)description).SubStoryboardInitialNodeIdentifier : null;
      float duration = description.AnimationDuration.HasValue ? description.AnimationDuration.Value : SegueAnimationTransition.DefaultAnimationDuration;

      // The destination is made anew from its node, going back too (a storyboard at the node the segue names).
      ViewController dest = InstantiateViewControllerWithIdentifier(description.DestinationStoryboardNodeIdentifier);
      if (dest == null)
      {
        return;
      }
      if (subNode != null && dest is Storyboard)
      {
        ((Storyboard)dest)._EntryNodeIdentifier = subNode;
      }
      // The node's screen in the stack, if any (a covered one is gone, its entry kept).
      int inStack = -1;
      if (description.Direction == NavigationSegueDirection.Reverse)
      {
        for (int i = ViewControllerCount() - 1; i >= 0 && inStack < 0; i--)
        {
          if (ViewControllerAtIndex(i).StoryboardIdentifier == description.DestinationStoryboardNodeIdentifier)
          {
            inStack = i;
          }
        }
      }

      NavigationSegue segue = new NavigationSegue(identifier, source, dest, description.Direction);
      source.PrepareForSegue(segue);
      NotifyNavigationSegue(segue);

      if (description.Direction == NavigationSegueDirection.Forward)
      {
        PushViewController(dest, description.AnimationType, duration, segue);
      }
      else if (inStack >= 0)
      {
        PopToViewController(ViewControllerAtIndex(inStack), dest, description.AnimationType, duration);
      }
      else
      {
        ReplaceVisibleViewController(dest, description.AnimationType, duration);
      }
    }

    /// <summary>Has the storyboard open on this node instead of its initial one; set before it loads.</summary>
    public void SetAlternativeInitalNode(string identifier)
    {
      _EntryNodeIdentifier = identifier;
    }
  }
}
