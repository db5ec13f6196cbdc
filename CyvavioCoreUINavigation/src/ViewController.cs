namespace Cyvavio.Core.UI.Navigation
{
  using System.Collections.Generic;
  using UnityEngine;

  /// <summary>
  /// View controller associated with a View.
  /// </summary>
  public partial class ViewController : Cyvavio.BaseBehaviour
  {
    public delegate void NavigationBarBackPressedDelegate();

    public delegate void TransitionEvent(ViewController src);

    #region Interface
    /// <summary>
    /// Override for custom back button handling. Defaults to NavigationController.Pop().
    /// </summary>
    public NavigationBarBackPressedDelegate NavigationBarBackPressed;
    #endregion Interface

    private View _View = null;
    private string _Identifier;

    /// <summary>
    /// Title of the view.
    /// </summary>
    public string Title;

    public string[] ForegroundViews = new string[0];
    public string[] BackgroundViews = new string[0];
    public View[] StaticViews = new View[0];
    public View NavigationBarView;

    /// <summary>
    /// Developer defined mode for navigation to this view.
    /// </summary>
    private DisplayMode _DisplayMode = DisplayMode.Default;

    private object[] _Data = null;

    public string Identifier { get { return _Identifier; } internal set { _Identifier = value; } }
    
    /// <summary>
    /// Subscribe to get events when this controller has finished transitioning into view.
    /// </summary>
    public event TransitionEvent OnViewEntered;

    /// <summary>
    /// Subscribe to get events when this controller has finished transitioning out.
    /// </summary>
    public event TransitionEvent OnViewLeft;

    /// <summary>
    /// Gets the view associated with this controller.
    /// </summary>
    public View View { get { if (_View == null) { _View = GetComponent<View>(); } return _View; } }
    /// <summary>
    /// Gets the controller orchestrating this view's navigation.
    /// </summary>
    public NavigationController NavigationController { get { return _NavigationController != null ? _NavigationController : (_View != null ? _View.NavigationController : null); } }

    public DisplayMode DisplayMode { get { return _DisplayMode; }
                                     set { _DisplayMode = value; } }

    internal void SetView(View view)
    {
      _View = view;
    }

    public List<View> GetAllChildViews()
    {
      List<View> v = new List<View>();
      v.AddRange(StaticViews);
      if (View != null)
      {
        v.AddRange(View.GetSubviews());
      }
      return v;
    }

    internal void InternalWillTransitionIn()
    {
      for (int i = 0; i < StaticViews.Length; i++)
      {
        StaticViews[i].InitializeStatic(NavigationController);
      }

      // Each in transition replaces any custom back handler with a Pop call, so overrides must be
      // set again in WillTransitionIn or later.
      NavigationBarBackPressed = delegate{
        NavigationController.Pop();
      };

      WillTransitionIn();

      // The child views are collected after WillTransitionIn, so views added by that override also
      // get the hook.
      List<View> views = GetAllChildViews();
      foreach (var v in views)
      {
        if (v != null && v.IsDynamicIn == false) {
          v.InternalWillTransitionIn();
        }
      }
    }

    internal void InternalDidTransitionIn()
    {
      // OnViewEntered subscribers are notified before this controller's own DidTransitionIn
      // override runs.
      if (OnViewEntered != null)
      {
        OnViewEntered(this);
      }
      DidTransitionIn();
      NotifyDidTransitionIn();

      List<View> views = GetAllChildViews();
      foreach (var v in views)
      {
        if (v != null && v.IsDynamicIn == false) {
          v.InternalDidTransitionIn();
        }
      }
    }

    internal void InternalWillTransitionOut(ViewController dest)
    {
      WillTransitionOut();
      // PrepareForTransitionTo runs after WillTransitionOut and before any child view hears of the
      // exit.
      PrepareForTransitionTo(dest);

      List<View> views = GetAllChildViews();
      foreach (var v in views)
      {
        if (v != null && v.IsDynamicOut == false) {
          // Child views are called without dest, so their own controllers get
          // PrepareForTransitionTo(null).
          v.InternalWillTransitionOut();
        }
      }
      // A navigation controller that is left passes the hook on to the screen it shows.
      ViewController shown = this is NavigationController ? ((NavigationController)this).VisibleViewController() : null;
      if (shown != null) shown.InternalWillTransitionOut(dest);
    }

    internal void InternalDidTransitionOut()
    {
      if (OnViewLeft != null)
      {
        OnViewLeft(this);
      }
      DidTransitionOut();

      List<View> views = GetAllChildViews();
      foreach (var v in views)
      {
        if (v != null && v.IsDynamicOut == false) {
          v.InternalDidTransitionOut();
        }
      }
      ViewController shown = this is NavigationController ? ((NavigationController)this).VisibleViewController() : null;
      if (shown != null) shown.InternalDidTransitionOut();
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
    /// <summary>
    /// Called when transition out begins, with the destination controller.
    /// </summary>
    /// <param name="dest"></param>
    protected virtual void PrepareForTransitionTo(ViewController dest) { }

    /// <summary>Tells the app's event bus that this controller is in (ViewController.Events.cs).</summary>
    partial void NotifyDidTransitionIn();

    public void SetData(object[] data) { _Data = data; }

    public object[] GetData() { return _Data; }

    protected void DispatchMain(System.Action action) { MainThreadBehaviour.Dispatch(action); }
  }
}
