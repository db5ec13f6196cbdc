namespace Cyvavio.Core.UI.Navigation
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using UnityEngine;

  /// <summary>
  /// The base class for any screen in the navigation system.
  /// </summary>
  [RequireComponent(typeof(CanvasGroup), typeof(RectTransform))]
  public partial class View : Cyvavio.BaseBehaviour
  {
    /// <summary>
    /// Subviews currently in, in the order they were added; a view moves from here to
    /// _SubviewsTransitioning when its out transition starts.
    /// </summary>
    private List<View> _Subviews = new List<View>();
    /// <summary>
    /// Subviews removed from _Subviews whose out transition was accepted; PrepareForDestroy still
    /// visits them, and ClearSubviewFromTransitioning drops them.
    /// </summary>
    private List<View> _SubviewsTransitioning = new List<View>();
    private bool _IsTransitioning = false;
    internal bool ShouldBlockInputWhileTransitioning = true;

    /// <summary>
    /// Set on views created by AddSubview; a ViewController then skips them when forwarding
    /// in-transition hooks to its child views.
    /// </summary>
    internal bool IsDynamicIn = false;
    /// <summary>
    /// Set by RemoveSubviewAt; a ViewController then skips the view when forwarding out-transition
    /// hooks to its child views.
    /// </summary>
    internal bool IsDynamicOut = false;

    /// <summary>
    /// The index of this view for sorting.
    /// </summary>
    public int SiblingIndex = 0;

    /// <summary>
    /// The animation that is setup to run on this View.
    /// </summary>
    internal Animation Animation = null;

    private Transform _SubviewContainer = null;
    private Transform _ViewControllerContainer = null;

    private NavigationController _NavigationController = null;

    public View Parent { get; internal set; }
    public string Identifier { get; private set; }
    public bool IsTransitioning { get { return _IsTransitioning; } 
                                  internal set { _IsTransitioning = value; } }
    public bool IsPersistent { get; set; }

    public ReadOnlyCollection<View> GetSubviews() { return _Subviews.AsReadOnly(); }

    /// <summary>
    /// Returns a list of subviews, as well as subviews that are currently transitioning out.
    /// </summary>
    public List<View> GetSubviewsWithTransitioning()
    {
      List<View> subviews = new List<View>();
      subviews.AddRange(_Subviews);
      subviews.AddRange(_SubviewsTransitioning);
      return subviews;
    }

    #region Lifecycle

    internal void InitializeStatic(NavigationController navigationController)
    {
      _NavigationController = navigationController;
    }

    /// <summary>
    /// Unlike InitializeStatic, this subscribes to the controller's transition events, so each call
    /// must be balanced by Uninitialize or the handlers stay attached.
    /// </summary>
    internal void Initialize(NavigationController navigationController)
    {
      _NavigationController = navigationController;
      _NavigationController.OnTransitionStarted += OnTransitionStarted;
      _NavigationController.OnTransitionEnded += OnTransitionEnded;

      // The recognised layout is exactly two children named Content then Subviews; any other
      // layout takes the else branch.
      if (transform.childCount == 2 && transform.GetChild(0).gameObject.name == "Content"
          && transform.GetChild(1).gameObject.name == "Subviews")
      {
        // The prefab already has a content and subviews object - valid state if we re-enter
        // the view.

        // Destroy it anyways to make sure constraints are set correctly.
        for (int i = 0; i < transform.childCount; i++)
        {
          // Destroy is deferred to the end of the frame, so the old children still exist while the
          // new Content and Subviews objects are created below.
          Destroy(transform.GetChild(i).gameObject);
        }
        _ViewControllerContainer = ConfigureObject("Content").transform;
        _SubviewContainer = ConfigureObject("Subviews").transform;
      }
      else
      {
        // The two new containers are added last, so they are the final two children of this
        // transform.
        _ViewControllerContainer = ConfigureObject("Content").transform;
        _SubviewContainer = ConfigureObject("Subviews").transform;
        List<Transform> children = new List<Transform>();
        // The bound stops one short of childCount, so the last child is never moved; with the two
        // containers appended last, the loop still reaches Subviews, which the check below skips.
        for (int i = 0; i < transform.childCount - 1; i++)
        {
          Transform c = transform.GetChild(i);
          if (c != _ViewControllerContainer && c != _SubviewContainer)
          {
            children.Add(c);
          }
        }

        for (int i = 0; i < children.Count; i++)
        {
          // worldPositionStays is false, so each child keeps its local layout values relative to
          // the Content container.
          children[i].SetParent(_ViewControllerContainer, false);
        }
      }
    }

    internal void Uninitialize()
    {
      _NavigationController.OnTransitionStarted -= OnTransitionStarted;
      _NavigationController.OnTransitionEnded -= OnTransitionEnded;
    }

    public void AddGameObject(GameObject gameObject)
    {
      // Unlike the other SetParent calls here, this one keeps world position; the RectTransform
      // reset below overrides that for UI objects.
      gameObject.transform.SetParent(_ViewControllerContainer);
      gameObject.transform.localScale = Vector3.one;
      if (gameObject.transform is RectTransform)
      {
        FillGameObject(gameObject);
      }
    }

    public void ClearGameObject()
    {
      // This walks the Content container's children, so only the added content is destroyed and
      // the Content and Subviews containers stay.
      for (int i = 0; _ViewControllerContainer != null && i < _ViewControllerContainer.childCount; i++)
      {
        Destroy(_ViewControllerContainer.GetChild(i).gameObject);
      }
    }

    #endregion

    /// <summary>
    /// Gets a reference to the ViewController for this View. Can return null.
    /// </summary>
    public ViewController ViewController
    {
      get
      {
        if (_ViewControllerContainer != null && _ViewControllerContainer.childCount > 0)
        {
          // Only the first child of Content is checked, so the controller must be on the first
          // object placed in Content.
          return _ViewControllerContainer.GetChild(0).GetComponent<ViewController>();
        }
        return null;
      }
    }
    /// <summary>
    /// Gets the controller orchestrating this view's navigation.
    /// </summary>
    public NavigationController NavigationController { get { return _NavigationController; } }

    private GameObject ConfigureObject(string name)
    {
      GameObject go = new GameObject(name, typeof(RectTransform));

      go.transform.SetParent(transform);
      FillGameObject(go);

      return go;
    }

    /// <summary>
    /// This stretches the rect to fill its parent: anchors 0..1 with zero sizeDelta give the
    /// parent's full size, centred.
    /// </summary>
    private void FillGameObject(GameObject gameObject)
    {
      (gameObject.transform as RectTransform).pivot = new Vector2(0.5f, 0.5f);
      (gameObject.transform as RectTransform).localScale = Vector3.one;
      (gameObject.transform as RectTransform).anchorMin = Vector2.zero;
      (gameObject.transform as RectTransform).anchorMax = Vector2.one;
      (gameObject.transform as RectTransform).localPosition = Vector3.zero;
      (gameObject.transform as RectTransform).sizeDelta = Vector2.zero;
    }

    #region View I/O
    /// <summary>
    /// Dynamically loads a new subview from the resources folder and shows it.
    /// </summary>
    /// <param name="identifier">Identifier.</param>
    /// <param name="animation">Animation.</param>
    /// <param name="blockInput">If set to <c>true</c> block input.</param>
    public View AddSubview(string identifier,
                           Animation animation = null,
                           bool blockInput = true)
    {
      string prefabName = this.NavigationController.GetPrefabNameFromIdentifier(identifier);
      // The cast throws if Resources.Load returns null, for example when no prefab has the mapped
      // name.
      GameObject newView = (GameObject)Instantiate(Resources.Load(prefabName));
      // A view that was not laid out by its navigation controller (a storyboard screen's own view) holds its subviews itself.
      newView.transform.SetParent(_SubviewContainer != null ? _SubviewContainer : transform);
      newView.name = identifier;
      FillGameObject(newView);

      if(animation != null)
      {
        animation.OperatingGameObject = newView;
      }

      View v = null;
      // A prefab without its own View is wrapped in a new View named after the identifier, and the
      // prefab goes into the wrapper's Content.
      if ((v = newView.GetComponent<View>()) == null)
      {
        GameObject contentObject = new GameObject(identifier, typeof(View), typeof(RectTransform));
        contentObject.transform.SetParent(_SubviewContainer);
        FillGameObject(contentObject);
        v = contentObject.GetComponent<View>();
        newView.transform.SetParent(contentObject.transform, false);
      }
      v.IsDynamicIn = true;
      v.Initialize(this.NavigationController);
      v.Identifier = identifier;
      v.Parent = this;
      v.ShouldBlockInputWhileTransitioning = blockInput;
      // This is applied to the prefab instance, not the wrapper, so for a wrapped prefab it orders
      // the prefab within the wrapper's Content.
      newView.transform.SetSiblingIndex(v.SiblingIndex);
      // The view is added before the transition is requested, and the in-transition result is not
      // checked here.
      _Subviews.Add(v);
      this.NavigationController.TransitionView(v, TransitionDirection.In, animation);

      return v;
    }
    /// <summary>
    /// Gets the subview with identifier or <c>null</c> if no subview matches.
    /// </summary>
    /// <returns>The subview.</returns>
    /// <param name="identifier">Identifier.</param>
    public View GetSubview(string identifier)
    {
      return _Subviews.FirstOrDefault((View v) => { return v.Identifier == identifier; });
    }
    /// <summary>
    /// Gets the subview at index or <c>null</c> if no subview was found.
    /// </summary>
    /// <returns>The subview at.</returns>
    /// <param name="index">Index.</param>
    public View GetSubviewAt(int index)
    {
      // A negative index passes this check and makes the indexer throw.
      if (_Subviews.Count > index)
      {
        return _Subviews[index];
      }
      return null;
    }
    /// <summary>
    /// Removes the subview by identifier.
    /// </summary>
    /// <param name="identifier">Identifier.</param>
    /// <param name="animation">Animation.</param>
    public void RemoveSubview(string identifier, Animation animation = null)
    {
      View viewToRemove = _Subviews.FirstOrDefault((View v) => { return v.Identifier == identifier; });
      if (viewToRemove != null)
      {
        if (animation != null)
        {
          animation.OperatingGameObject = viewToRemove.gameObject;
        }
        // RemoveSubviewAt assigns OperatingGameObject again, so the assignment above is repeated
        // there.
        RemoveSubviewAt(_Subviews.IndexOf(viewToRemove), animation);
      }
    }

    /// <summary>
    /// Removes the subview.
    /// </summary>
    /// <param name="subview">Subview.</param>
    /// <param name="animation">Animation.</param>
    public void RemoveSubview(View subview, Animation animation = null)
    {
      View viewToRemove = _Subviews.FirstOrDefault((View v) => { return v == subview; });
      if (viewToRemove != null)
      {
        if (animation != null)
        {
          animation.OperatingGameObject = viewToRemove.gameObject;
        }
        RemoveSubviewAt(_Subviews.IndexOf(viewToRemove), animation);
      }
    }
    /// <summary>
    /// Removes the subview by index.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="animation">Animation.</param>
    public void RemoveSubviewAt(int index, Animation animation = null,
                                bool blockInput = true)
    {
      if (_Subviews.Count > index)
      {
        View viewToRemove = _Subviews[index];
        // The view is unsubscribed before the transition runs, so it stops receiving
        // OnTransitionStarted and OnTransitionEnded from this point.
        viewToRemove.IsDynamicOut = true;
        viewToRemove.Uninitialize();
        viewToRemove.ShouldBlockInputWhileTransitioning = blockInput;
        _Subviews.RemoveAt(index);
        if (animation != null)
        {
          animation.OperatingGameObject = viewToRemove.gameObject;
        }

        _SubviewsTransitioning.Add(viewToRemove);

        // The view stays in _SubviewsTransitioning until PrepareForDestroy on it calls
        // ClearSubviewFromTransitioning.
        bool success = this.NavigationController.TransitionView(viewToRemove, TransitionDirection.Out, animation);
        if (!success)
        {
          // Transition was denied, undo subview remove.
          _SubviewsTransitioning.Remove(viewToRemove);
          // On a denied transition the view goes back at the end of _Subviews, not at its old
          // index, and it stays unsubscribed with IsDynamicOut set.
          _Subviews.Add(viewToRemove);
        }
      }
      else
      {
        Debug.LogError("RemoveSubviewAt _Subviews.Count <= 0");
      }
    }
    /// <summary>
    /// Removes all subviews.
    /// </summary>
    /// <param name="animations">Animations.</param>
    public void RemoveAllSubviews(Animation[] animations = null)
    {
      // The count is taken once and index 0 is always removed, because each successful removal
      // shifts the list down.
      int count = _Subviews.Count;
      for (int i = 0; i < count; i++)
      {
        Animation animation = null;
        if (animations != null)
        {
          // Extra views reuse the last animation: with 2 animations and 4 subviews, views 3 and 4
          // both get animations[1].
          if (animations.Length > i)
          {
            animation = animations[i];
          }
          else if (animations.Length > 0)
          {
            animation = animations[animations.Length - 1];
          }
        }
        if (animation != null)
        {
          animation.OperatingGameObject = _Subviews[0].gameObject;
        }
        // If a transition is denied, the view is added back at the end of the list, so later
        // passes may pick it again instead of the next view.
        RemoveSubviewAt(0, animation);
      }
    }
    #endregion

    #region Transition Callbacks

    /// <summary>
    /// Called just after transition starts between two views. This built-in function may be overriden, but
    /// should always end base.[Function], to ensure built-in behavior is called. 
    /// </summary>
    /// <param name="src"></param>
    /// <param name="dest"></param>
    public virtual void OnTransitionStarted(ViewController src, ViewController dest, NavigationDirection direction)
    {

    }

    /// <summary>
    /// Called just after transition ends between views. This built-in function may be overriden, but
    /// should always end base.[Function], to ensure built-in behavior is called.
    /// </summary>
    /// <param name="src"></param>
    /// <param name="dest"></param>
    public virtual void OnTransitionEnded(ViewController src, ViewController dest, NavigationDirection direction)
    {

    }

    internal void InternalWillTransitionIn()
    {
      // When a controller exists, it forwards the hook to its child views; otherwise the hook goes
      // straight to the subviews.
      if (ViewController != null)
      {
        ViewController.InternalWillTransitionIn();
      }
      else
      {
        IEnumerable<View> subviews = GetSubviews();
        foreach (var v in subviews)
        {
          v.InternalWillTransitionIn();
        }
      }

      WillTransitionIn();
    }
    internal void InternalDidTransitionIn()
    {
      if (ViewController != null)
      {
        ViewController.InternalDidTransitionIn();
      }
      else
      {
        IEnumerable<View> subviews = GetSubviews();
        foreach (var v in subviews)
        {
          v.InternalDidTransitionIn();
        }
      }

      DidTransitionIn();
    }
    internal void InternalWillTransitionOut(ViewController dest = null)
    {
      if (ViewController != null)
      {
        ViewController.InternalWillTransitionOut(dest);
      }
      else
      {
        IEnumerable<View> subviews = GetSubviews();
        foreach (var v in subviews)
        {
          v.InternalWillTransitionOut();
        }
      }

      WillTransitionOut();
    }
    internal void InternalDidTransitionOut()
    {
      if (ViewController != null)
      {
        ViewController.InternalDidTransitionOut();
      }
      else
      {
        IEnumerable<View> subviews = GetSubviews();
        foreach (var v in subviews)
        {
          v.InternalDidTransitionOut();
        }
      }

      DidTransitionOut();
    }

    internal void ClearSubviewFromTransitioning(View view)
    {
      if (_SubviewsTransitioning.Contains(view))
      {
        _SubviewsTransitioning.Remove(view);
      }
    }

    internal void PrepareForDestroy(AnimationController animationController)
    {
      // Children are cleaned up first, so nested transitioning views release their input blockers
      // before this view leaves its parent.
      IEnumerable<View> subviews = GetSubviewsWithTransitioning();
      foreach (var v in subviews)
      {
        v.PrepareForDestroy(animationController);
        if (animationController != null)
        {
          animationController.EndAnimation(v.Animation);
        }
        if (v.IsTransitioning &&
            v.ShouldBlockInputWhileTransitioning)
        {
          // This gives back the input-blocker reference held by a view that is destroyed
          // mid-transition with input blocking enabled.
          _NavigationController.DecrementInputBlockerRefCount();
        }
      }
      if (Parent != null)
      {
        Parent.ClearSubviewFromTransitioning(this);
      }
    }

    /// <summary>
    /// Called after transition in begins. If view is already in, called at controller creation.
    /// </summary>
    protected virtual void WillTransitionIn() { }
    /// <summary>
    /// Called after transition in ends. If view is already in, called at controller creation.
    /// </summary>
    protected virtual void DidTransitionIn() { }
    /// <summary>
    /// Called after transition out begins.
    /// </summary>
    protected virtual void WillTransitionOut() { }
    /// <summary>
    /// Called after transition out ends.
    /// </summary>
    protected virtual void DidTransitionOut() { }
    #endregion
  }
}
