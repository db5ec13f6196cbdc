/*
 * Drives screen navigation on a Unity canvas. A stack controller built from a JSON graph decides
 * which screen is current, and each Push, Segue, Pop or Goto call it accepts ends in
 * PerformTransition. PerformTransition instantiates the new screen, animates the old one out and
 * the new one in, and destroys the old one once the incoming animation completes. A stack of
 * TransitionInformation runs beside the stack controller, so a backward move reuses the transition
 * recorded for the forward one. A reference-counted input blocker covers the canvas while
 * transitions or view animations hold it, and modals and alerts are shown in their own layers
 * above the screens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Cyvavio.Core.UI.Navigation {
	public partial class NavigationController : ViewController {
		/// <summary>
		/// On the first transition src is null, because no screen has completed a transition yet.
		/// </summary>
		public delegate void NavigationEvent(ViewController src, ViewController dest, NavigationDirection dir);
		
		// Exposed to be set in Storyboard
		[SerializeField]
		string _Initial;
		
		/// <summary>
		/// Transition type Initialize uses for the first screen.
		/// </summary>
		[SerializeField]
		TransitionType _InitialTransition;
		/// <summary>
		/// Initialize loads the graph from the Resources text asset "data/" plus this value: for
		/// "nav" it loads "data/nav".
		/// </summary>
		[SerializeField]
		string _JsonPath;
		
		/// <summary>
		/// Runs screen transitions, modal fades and alert fades, and is handed to views as they are
		/// prepared for destruction.
		/// </summary>
		[SerializeField]
		AnimationController _AnimationController;
		/// <summary>
		/// Parent of the background view, the containers and the input blocker; later siblings draw
		/// on top in Unity UI, so creation order sets the layering.
		/// </summary>
		[SerializeField]
		Transform _Canvas;

		private event NavigationEvent onTransitionStarted;
		private event NavigationEvent onTransitionEnded;

		/// <summary>
		/// Delegate.Combine and Delegate.Remove mean a handler added twice runs twice, and each
		/// remove takes off its last added copy.
		/// </summary>
		public event NavigationEvent OnTransitionStarted{
			add {
				onTransitionStarted = (NavigationEvent)Delegate.Combine(onTransitionStarted, value);
			}
			remove {
				onTransitionStarted = (NavigationEvent)Delegate.Remove(onTransitionStarted, value);
			}
		}
		public event NavigationEvent OnTransitionEnded {
			add {
				onTransitionEnded = (NavigationEvent)Delegate.Combine(onTransitionEnded, value);
			}
			remove {
				onTransitionEnded = (NavigationEvent)Delegate.Remove(onTransitionEnded, value);
			}
		}

		/// <summary>
		/// Built by Initialize; its Current entry names the prefab and identifier that every
		/// transition instantiates.
		/// </summary>
		NavigationStackController _StackController;
		/// <summary>
		/// Holds one entry per forward step the stack controller accepted, so PopTransitionInfo can
		/// hand a backward move the type recorded for it.
		/// </summary>
		Stack<TransitionInformation> _TransitionInformation = new Stack<TransitionInformation>();
		/// <summary>
		/// Set when PerformTransition starts and cleared when its incoming animation completes;
		/// while set, every Goto, Push, Segue and Pop call returns at once and is dropped, not
		/// queued.
		/// </summary>
		bool _IsTransitionPending = false;

		RectTransform _ModalContainer;
		/// <summary>
		/// Identifier of the shown modal; it is null before any modal and "" after a dismiss.
		/// </summary>
		public string Modal{ get; private set; }

		GameObject _InputBlocker;
		/// <summary>
		/// Each hold adds one and each release takes one away; the blocker is active while the
		/// count is nonzero.
		/// </summary>
		uint _InputBlockerRefCount;
		public View BackgroundView{ get; internal set; }
		public View NavigationView{ get; internal set; }
		public View ForegroundView{ get; internal set; }
		public View ModalView{ get; internal set; }
		/// <summary>
		/// Set only when a transition completes, so during a transition it still names the outgoing
		/// screen while NavigationView already holds the incoming one.
		/// </summary>
		ViewController _CurrentViewController;
		Transform _NavigationContainer;

		/// <summary>
		/// Replaced by the query part of each Goto path that is not dropped for a pending
		/// transition.
		/// </summary>
		Dictionary<string, string> _Arguments = new Dictionary<string, string>();

		/// <summary>
		/// A blocker still shown this many seconds after its last update is forced off by
		/// FailSafeInputBlocker.
		/// </summary>
		const float _INPUT_BLOCKER_SHUTDOWN_SECONDS = 10.0f;
		/// <summary>
		/// Unity's Invoke and CancelInvoke find the method by this string, so it must match
		/// FailSafeInputBlocker's name.
		/// </summary>
		const string _FAIL_SAFE_INPUT_BLOCKER_METHOD = "FailSafeInputBlocker";

		public Dictionary<string, string> Arguments{ get{ return _Arguments; } }
		internal AnimationController AnimationController { get{ return _AnimationController; } }

		AlertView _CurrentAlert;
		AlertDescription _CurrentAlertDescription;

		public NavigationController() {}
		
		public void Initialize()
		{
			Initialize(_Initial);
		}
		
		/// <summary>
		/// The input blocker is created after the background view and the containers, so it is the
		/// last sibling and covers them all. The first screen's TransitionInformation is not
		/// pushed, so only steps taken after it are recorded.
		/// </summary>
		public void Initialize(string sb_identifier)
		{			
			BackgroundView = InitializeView("Background View", _Canvas);
			InitializeContainers(_Canvas);

			InitializeInputBlocker(_Canvas);

			TextAsset ta = Resources.Load<TextAsset>("data/" + _JsonPath);
			string contents = ta.text;
			_StackController = new NavigationStackController(sb_identifier, contents);

			TransitionInformation ti = new TransitionInformation();
			ti.Type = _InitialTransition;
			ti.Direction = NavigationDirection.Forward;
			
			PerformTransition(ti, NavigationDirection.Forward, DisplayMode.Default);
		}
		
		// The screens' container, then the foreground view and the modal container over it; returns the screens'.
		protected Transform InitializeContainers(Transform parent)
		{
			_NavigationContainer = InitializeGameObject("Navigation Container", parent);
			ForegroundView = InitializeView("Foreground View", parent);
			_ModalContainer = InitializeGameObject("Modal Container", parent);
			return _NavigationContainer;
		}

		/// <summary>
		/// Builds a View on a new stretched RectTransform object under the parent and binds it to
		/// this controller before returning it.
		/// </summary>
		protected View InitializeView(string name, Transform parent)
		{
			GameObject obj = new GameObject(name, typeof(RectTransform), typeof(View));

			View v = obj.GetComponent<View>();
			ConfigureGameObject(obj, parent);
			v.Initialize(this);
			return v;
		}

		public void OnNavigationBackButtonPressed()
		{
			// A storyboard made in code has no stack controller: the innermost screen shown takes the back press.
			if (_StackController == null) {
				ViewController shown = ScreenShown(VisibleViewController());
				shown.NavigationControllerBackPressed(shown.NavigationController);
				return;
			}
			Pop();
		}

		/// <summary>
		/// The Image is fully transparent but still takes UI raycasts, which is what blocks input;
		/// it starts inactive and UpdateInputBlocker toggles it.
		/// </summary>
		void InitializeInputBlocker(Transform parent)
		{
			_InputBlocker = new GameObject("Input Blocker", typeof(UnityEngine.UI.Image));
			_InputBlocker.GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 0);
			_InputBlocker.SetActive(false);
			ConfigureGameObject(_InputBlocker, parent);
		}

		// The root controller, whose input blocker a transition holds: a root storyboard made in code makes it
		// over its screens at its first (a nested storyboard has none).
		internal NavigationController RootWithInputBlocker()
		{
			NavigationController root = this;
			while (root.NavigationController != null && root.NavigationController != root) root = root.NavigationController;
			// Built lazily under the root's own transform so that it covers the root's screens.
			if (root._InputBlocker == null) root.InitializeInputBlocker(root.transform);
			return root;
		}

		RectTransform InitializeGameObject(string name, Transform parent)
		{
			GameObject obj = new GameObject(name, typeof(RectTransform));
			ConfigureGameObject(obj, parent);
			return (obj.transform as RectTransform);
		}
		
		/// <summary>
		/// SetParent keeps world scale by default, so scale is reset to one; anchors of 0 to 1 with
		/// zero offsets make the object fill its parent exactly.
		/// </summary>
		void ConfigureGameObject(GameObject obj, Transform parent)
		{
			obj.transform.SetParent(parent);
			RectTransform objTransform = (obj.transform as RectTransform);
			objTransform.localScale = Vector2.one;
			objTransform.anchorMin = Vector2.zero;
			objTransform.anchorMax = Vector2.one;
			objTransform.offsetMin = Vector2.zero;
			objTransform.offsetMax = Vector2.zero;
		}
		
		/// <summary>
		/// Loads the prefab named by the stack controller's current entry into the navigation
		/// container and makes its view the new NavigationView.
		/// </summary>
		ViewController InstantiateCurrentViewObject()
		{
			View view = NavigationView;
			ViewController vc = InitializeViewController(Resources.Load<GameObject>(_StackController.Current.PrefabName),
			                                             _StackController.Current.Identifier,
			                                             out view,
			                                             _NavigationContainer);
			NavigationView = vc.View;
			return vc;
		}

		/// <summary>
		/// At most one modal exists at a time: any shown modal fades out before the new one fades
		/// in over 150 ms from the modal container.
		/// </summary>
		public ViewController PresentModal(string identifier)
		{
			if (ModalView != null) {
				DismissModal();
			}

			View view = ModalView;
			ViewController vc = InitializeViewController(Resources.Load<GameObject>(GetPrefabNameFromIdentifier(identifier)),
			                                             identifier,
			                                             out view,
			                                             _ModalContainer);
			FadeAnimation anim = new FadeAnimation(view.GetComponent<CanvasGroup>(), 0, 1);
			anim.DurationMilliseconds = 150;
			TransitionView(view, TransitionDirection.In, anim);

			ModalView = view;
			Modal = identifier;
			return vc;
		}

		/// <summary>
		/// The instantiated controller is named for the hierarchy, e.g. "viewController[home:
		/// Home_VC]", and its GameObject is attached to a fresh wrapper View under the parent. A
		/// zero sizeDelta makes the controller's rect match its anchor area.
		/// </summary>
		ViewController InitializeViewController(UnityEngine.Object prefab, string identifier, out View view, Transform parent)
		{
			GameObject goObj = ((GameObject)Instantiate(prefab));
			goObj.name = "viewController[" + identifier + ": " + prefab.name + "]";
			ViewController vc = goObj.GetComponent<ViewController>();
			LoadParts(vc);
			view = InitializeView("view[" + identifier + ": " + prefab.name + "]", parent);
			vc.SetView(view);
			view.AddGameObject(vc.gameObject);

			// Hacky layout stuff
			RectTransform rt = vc.GetComponent<RectTransform>();
			rt.localScale = Vector3.one;
			rt.localPosition = Vector3.zero;
			rt.sizeDelta = Vector2.zero;
			return vc;
		}

		/// <summary>
		/// ModalView and Modal are cleared at once, while the old view is destroyed only when its
		/// fade-out completes, so a new modal can be presented during that fade.
		/// </summary>
		public void DismissModal()
		{
			if (ModalView != null) {
				// A modal still fading in ends its fade first, as an alert does: a view in transition refuses another.
				_AnimationController.EndAnimation(ModalView.Animation);
				FadeAnimation anim = new FadeAnimation(ModalView.GetComponent<CanvasGroup>(), 1, 0);
				anim.DurationMilliseconds = 150;
				TransitionView(ModalView, TransitionDirection.Out, anim);
				ModalView = null;
				Modal = "";
			}
		}

		public void DismissModal(string identifier)
		{
			if (Modal == identifier) {
				DismissModal();
			}
		}
		
		/// <summary>
		/// Pops as many entries as the stack shrank and returns the last one popped. For
		/// StackSizeDelta -2, the test sees -2 and pops, then -1 and pops, then 0 and stops. A
		/// delta of zero or more returns a fresh default TransitionInformation, and the stack must
		/// hold at least as many entries as are popped.
		/// </summary>
		TransitionInformation PopTransitionInfo()
		{
			TransitionInformation ti = new TransitionInformation();
			for (int i = _StackController.StackSizeDelta; i++ < 0;) {
				ti = _TransitionInformation.Pop();
			}
			return ti;
		}
		
		/// <summary>
		/// For "shop?item=1", arguments are parsed first, then the clean path is resolved into
		/// graph objects. With fewer than two objects nothing else happens. Otherwise the stack
		/// restarts at objects[0] and its records are cleared, and from index 2 on each object is
		/// tried as a segue, then as a push, recording the same info for each accepted step. A
		/// storyboard object also skips the object after it, and one forward transition then runs
		/// from the old screen to the final one.
		/// </summary>
		public void Goto(string path, TransitionType transitionType = TransitionType.Fade)
		{
			if (_IsTransitionPending) {
				return;
			}
			string cleanPath = ParseArguments(path);
			// A storyboard made in code has no stack controller: it goes back to the path's last screen, as Pop does.
			if (_StackController == null) {
				// The last '/' or ':' marks the screen name: "menu/open:results" gives "results",
				// and a path with neither separator is used whole.
				Pop(cleanPath.Substring(cleanPath.LastIndexOfAny(new []{'/', ':'}) + 1));
				return;
			}
			List<NavigationObject> objects = _StackController.GetNavigationObjectsFromPath(cleanPath);
			if (objects.Count >= 2){
				_StackController.Reset(objects[0].Identifier);
				_TransitionInformation.Clear();
				TransitionInformation ti = new TransitionInformation(NavigationDirection.Forward, transitionType);
				for (int i = 2; i < objects.Count; ++i) {
					NavigationObject no = objects[i];
					if (_StackController.Segue(no.Identifier)) {
						_TransitionInformation.Push(ti);
					}else if (_StackController.Push(no.Identifier)) {
						_TransitionInformation.Push(ti);
					}
					// handle instance when we need to traverse an extra object (storyboard)
					if ( no is NavigationStoryboard) {
						++i;
					}
				}
				
				PerformTransition(ti, NavigationDirection.Forward, DisplayMode.Push);
			}
		}
		
		public void PopStoryboard()
		{
			if (_IsTransitionPending) {
				return;
			}
			
			if (_StackController.PopStoryboard()) {
				TransitionInformation ti = PopTransitionInfo();				
				PerformTransition(ti, NavigationDirection.Backward, DisplayMode.Default);
			}
		}
		
		public void Pop()
		{
			if (_IsTransitionPending) {
				return;
			}
			
			if (_StackController.Pop()) {
				TransitionInformation ti = PopTransitionInfo();				
				PerformTransition(ti, NavigationDirection.Backward, DisplayMode.Default);			
			}
		}
		
		public void Pop(string identifier)
		{
			if (_IsTransitionPending) {
				return;
			}
			// A storyboard made in code has no stack controller: it takes the exit named for the identifier
			// ("home": Exit_Home_Pop), as Segue does; where none is, it goes back, through the storyboards it
			// sits in, to the screen whose prefab bears the name ("training": TrainingModule_VC).
			if (_StackController == null) {
				if (TakeExitNamed(identifier)) {
					return;
				}
				// Walks from this controller up through its parents, stopping at one with no
				// parent or whose parent is itself. Each controller's screens are scanned newest
				// first, so the nearest prefab name containing the identifier, ignoring case,
				// wins.
				for (NavigationController nav = this; nav != null; nav = nav.NavigationController != nav ? nav.NavigationController : null) {
					for (int i = nav.ViewControllerCount() - 1; i >= 0; i--) {
						ViewController vc = nav.ViewControllerAtIndex(i);
						if (vc.Storyboard != null && vc.Storyboard.GetStoryboardNode(vc.StoryboardIdentifier).PrefabName.IndexOf(identifier, StringComparison.OrdinalIgnoreCase) >= 0) {
							nav.PopToViewController(vc, Cyvavio.UI.SegueAnimationTransition.AnimationType.Slide);
							return;
						}
					}
				}
				return;
			}
			
			if (_StackController.Pop(identifier)) {
				TransitionInformation ti = PopTransitionInfo();
				PerformTransition(ti, NavigationDirection.Backward, DisplayMode.Default);				
			}
		}
		
		public void Pop(int numberToPop)
		{
			if (_IsTransitionPending) {
				return;
			}
			
			if (_StackController.Pop(numberToPop)) {
				TransitionInformation ti = PopTransitionInfo();
				PerformTransition(ti, NavigationDirection.Backward, DisplayMode.Default);				
			}
		}
		
		/// <summary>
		/// The record is pushed before the transition starts, so a later pop replays this type;
		/// Fade is the default.
		/// </summary>
		public void Push(string identifier, TransitionType transitionType = TransitionType.Fade)
		{
			if (_IsTransitionPending) {
				return;
			}
			
			if (_StackController.Push(identifier)) {
				TransitionInformation ti = new TransitionInformation(NavigationDirection.Forward, transitionType);
				_TransitionInformation.Push(ti);
				PerformTransition(ti, NavigationDirection.Forward, DisplayMode.Push);			
			}
		}
		
		/// <summary>
		/// Slide is the default, and the record pushed here is what a later pop reuses.
		/// </summary>
		public void Segue(string identifier, TransitionType transitionType = TransitionType.Slide)
		{
			if (_IsTransitionPending) {
				return;
			}
			
			// A storyboard made in code has no stack controller: it takes the exit named for the identifier.
			if (_StackController == null) {
				// TrimEnd removes every trailing 's': "results" becomes "result", and "boss"
				// becomes "bo".
				TakeExitNamed(identifier.TrimEnd('s'));
				return;
			}
			
			if (_StackController.Segue(identifier)) {
				TransitionInformation ti = new TransitionInformation(NavigationDirection.Forward, transitionType);
				_TransitionInformation.Push(ti);
				PerformTransition(ti, ti.Direction, DisplayMode.Segue);			
			}
		}

		// The visible screen, or a storyboard it sits in, takes the exit its storyboard declares under the name
		// ("results": Exit_..._Result_Push) that the node holding that storyboard in its parent takes (open play's or
		// the tournament's results; "home": Exit_Home_Pop, up to the root's Home).
		bool TakeExitNamed(string name)
		{
			// Starts at the visible screen and climbs one storyboard per step while a parent
			// storyboard exists. At each level the node's exits are tried in declaration order,
			// matching the name as a case-insensitive substring, so the innermost matching level
			// performs its segue.
			for (ViewController vc = VisibleViewController(); vc != null && vc.Storyboard != null && vc.Storyboard.Storyboard != null; vc = vc.Storyboard) {
				Cyvavio.UI.StoryboardNode outer = vc.Storyboard.Storyboard.GetStoryboardNode(vc.Storyboard.StoryboardIdentifier);
				foreach (Cyvavio.UI.StoryboardSegueDescription d in vc.Storyboard.GetStoryboardNode(vc.StoryboardIdentifier).SegueDescriptions) {
					Cyvavio.UI.StoryboardExitSegueDescription exit = d as Cyvavio.UI.StoryboardExitSegueDescription;
					if (exit != null && exit.ExitSegueIdentifier.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0 &&
					    outer != null && outer.GetSegueDescription(exit.ExitSegueIdentifier) != null) {
						vc.Storyboard.PerformSegue(vc, d.Identifier);
						return true;
					}
				}
			}
			return false;
		}

		// Alert view stuff.
		AlertQueue _AlertQueue = new AlertQueue();
		/// <summary>
		/// Returns "" for an unknown identifier and for one naming a storyboard, which has no
		/// prefab of its own.
		/// </summary>
		internal string GetPrefabNameFromIdentifier(string identifier)
		{
			// A storyboard made in code has no stack controller: its views' identifiers come from the
			// storyboard graph's prefab map, the data/storyboard asset (as StoryboardScriptableObj reads it).
			Dictionary<string, NavigationObject> map = _StackController != null ? _StackController.NavigationMap : StoryboardGraphMap();
			return (map.ContainsKey(identifier) && !(map[identifier] is NavigationStoryboard)) ? 
				map[identifier].GetPrefabName() : "";
		}

		/// <summary>
		/// Static and shared by every controller: the graph is loaded on first use and never
		/// reloaded.
		/// </summary>
		static Dictionary<string, NavigationObject> _StoryboardGraphMap;
		static Dictionary<string, NavigationObject> StoryboardGraphMap()
		{
			if (_StoryboardGraphMap == null) {
				_StoryboardGraphMap = NavigationDataLoader.LoadFromJSON(Resources.Load<TextAsset>("data/storyboard").text);
			}
			return _StoryboardGraphMap;
		}

		/// <summary>
		/// "shop?item=sword&amp;count=3" yields {item: sword, count: 3} and returns "shop". A pair
		/// with no value, like "flag" or "x=", is dropped, a repeated key keeps its last value,
		/// "a=b=c" stores "b", and any part after a second '?' is ignored. A path starting with '?'
		/// has no empty first piece, so "?x=1" returns "x=1" with no arguments.
		/// </summary>
		string ParseArguments(string path)
		{
			string [] statesplit = path.Split(new []{"?"}, StringSplitOptions.RemoveEmptyEntries);
			_Arguments.Clear();
			
			if (statesplit.Length > 1) {
				string[] variablesplit = statesplit[1].Split(new []{"&"}, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < variablesplit.Length; ++i) {
					string[] kvp = variablesplit[i].Split(new []{"="}, StringSplitOptions.RemoveEmptyEntries);
					if (kvp.Length > 1) {
						_Arguments [kvp [0].Trim()] = kvp [1].Trim();
					}
				}
			}
			return statesplit [0];
		}
		
		/// <summary>
		/// Non-persistent alerts go first, then each layer swaps the outgoing screen's views for
		/// the incoming one's; src is null on the first transition.
		/// </summary>
		void RefreshPersistentViews(ViewController src, ViewController dest)
		{
			TransitionAlertViews();
			AddAndRemovePersistentViews(BackgroundView, src, dest, src != null ? src.BackgroundViews : null, dest.BackgroundViews);
			AddAndRemovePersistentViews(ForegroundView, src, dest, src != null ? src.ForegroundViews : null, dest.ForegroundViews);
		}
		
		/// <summary>
		/// Example: src declares [A,B], the container shows A, B and a persistent C, and dest
		/// declares [B,D]. srcViews becomes [A,B,A,B,C] and the exclusions are [B,D,C], so only A
		/// fades out. toAdd is [B,D] minus srcViews, so only D fades in and B stays untouched. With
		/// no src, nothing is removed and every dest view is added.
		/// </summary>
		void AddAndRemovePersistentViews(View containerView, ViewController src, ViewController dest, string[] srcViews, string[] destViews)
		{
			List<string> toRemove = new List<string>();
			if (src != null) {
				srcViews = srcViews.Concat(containerView.GetSubviews().Select(view => { return view.Identifier; })).ToArray();
				List<string> toExclude = destViews.ToList().Union(containerView.GetSubviews().Where(v => { return v.IsPersistent; }).Select(v => { return v.Identifier; })).ToList();
				toRemove = srcViews.Except(toExclude).ToList();
			}
			
			for (int i = 0; i < toRemove.Count; ++i) {
				containerView.RemoveSubview(toRemove[i], Animation.FadeOut);
			}
			
			List<string> toAdd = destViews.ToList();
			if (src != null) {
				toAdd = toAdd.Except(srcViews).Distinct().ToList();
			}
			
			for (int i = 0; i < toAdd.Count; ++i) {
				containerView.AddSubview(toAdd[i], Animation.FadeIn, true);
			}
		}

		/// <summary>
		/// Zeroes the count even while holds are open, so their later releases take the below-zero
		/// warning branch.
		/// </summary>
		void FailSafeInputBlocker()
		{
			_InputBlockerRefCount = 0;
			UpdateInputBlocker();
		}

		internal void IncrementInputBlockerRefCount()
		{
			++_InputBlockerRefCount;
			UpdateInputBlocker();
		}
		
		/// <summary>
		/// The count is unsigned, so a release at zero is refused with a warning, not wrapped
		/// around.
		/// </summary>
		internal void DecrementInputBlockerRefCount()
		{
			if (_InputBlockerRefCount > 0) {
				--_InputBlockerRefCount;
			} else {
				Debug.LogWarning("NavigationSystem: InputBlocker Ref Count Tried to Decrement Below 0");
			}
			UpdateInputBlocker();
		}

		/// <summary>
		/// Each update while shown restarts the timer, so the fail-safe fires only after ten
		/// seconds with no hold change. A pending call is not cancelled when the count reaches
		/// zero; if it fires then, it only re-applies zero.
		/// </summary>
		void UpdateInputBlocker()
		{
			bool shouldShow = ShouldShowInputBlocker();

			if (shouldShow) {
				CancelInvoke(_FAIL_SAFE_INPUT_BLOCKER_METHOD);
				Invoke(_FAIL_SAFE_INPUT_BLOCKER_METHOD, _INPUT_BLOCKER_SHUTDOWN_SECONDS);
			}

			// A nested storyboard made in code has no input blocker object (Initialize, or a root storyboard's first RunTransition, builds it).
			if (_InputBlocker != null) {
				_InputBlocker.SetActive(shouldShow);
			}
		}

		bool ShouldShowInputBlocker()
		{
			return _InputBlockerRefCount != 0;
		}		

		/// <summary>
		/// The incoming screen is built and announced before anything animates. The modal is
		/// dismissed and the outgoing screen warned before persistent views and the incoming screen
		/// are prepared. anims[0] animates src and anims[1] dest, and completion of anims[1]
		/// finishes the transition. With TransitionType.None the callback runs at once, so the
		/// whole transition completes inside this call.
		/// </summary>
		void PerformTransition(TransitionInformation transitionInfo, NavigationDirection dir, DisplayMode transitionMode)
		{
			_IsTransitionPending = true;
			IncrementInputBlockerRefCount();
			
			ViewController src = _CurrentViewController;
			ViewController dest = InstantiateCurrentViewObject();
			dest.Identifier = _StackController.Current.Identifier;

			if (onTransitionStarted != null) {
				onTransitionStarted(src, dest, dir);
			}
			
			if (transitionMode != DisplayMode.Default) {
				dest.DisplayMode = transitionMode;
			}
			
			DismissModal();
			
			if (src != null) {	
				src.View.IsTransitioning = true;
				src.View.InternalWillTransitionOut(dest);
			}

			RefreshPersistentViews(src, dest);
			dest.View.IsTransitioning = true;
			dest.View.InternalWillTransitionIn();
			if (ModalView != null) {
				ModalView.RemoveAllSubviews(null);
			}

			Animation [] anims = Transition.GenerateAnimation(src, dest, dir, transitionInfo);

			// Runs once: it clears the pending flag, makes dest current and releases the blocker
			// hold before raising the ended event. Only then is src finished and destroyed and
			// dest finished.
			Animation.AnimationCompletedDelegate callback = (Animation animation) => {
				_IsTransitionPending = false;
				_CurrentViewController = dest;
				if (anims[1] != null) {
					anims[1].OnAnimationCompleted = null; // clear referencing delegate prior to destroying viewcontroller
				}
				DecrementInputBlockerRefCount();
				if (onTransitionEnded != null) {
					onTransitionEnded(src, dest, dir); 
				}
				if (src != null) {
					src.View.InternalDidTransitionOut();
					src.View.IsTransitioning = false;
					src.View.PrepareForDestroy(_AnimationController);
					Destroy(src.View.gameObject);
				}
				dest.View.InternalDidTransitionIn();
				dest.View.IsTransitioning = false;
			};

			// Manual hookup since the delegate is cleared on completion
			if (anims[1] != null) {
				anims[1].OnAnimationCompleted += callback;
			}
			
			if (transitionInfo.Type != TransitionType.None) {
				List<Animation> animationsToStart = new List<Animation>();
				if (src != null) {
					// The outgoing animation exists only when there is an outgoing screen.
					anims[0].Easing = Easing.Smooth;
					animationsToStart.Add(anims[0]);
				}
				anims[1].Easing = Easing.Smooth;
				animationsToStart.Add(anims[1]);
				
				// Both animations are timed by the first started animation's duration (the outgoing one, where there is one).
				_AnimationController.StartAnimations(animationsToStart, animationsToStart[0].DurationMilliseconds);
			} else {
				callback(null);
			}
		}

		/// <summary>
		/// Returns false without animating for a null view, for the live navigation screen's view,
		/// or for a view already in transition, and true once it starts. An Out transition destroys
		/// the view on completion, and a null animation completes at once.
		/// </summary>
		internal bool TransitionView(View view, TransitionDirection direction, Animation animation = null) {
			if (view == null) {
				return false;
			}

			if ((NavigationView == view) && ((_CurrentViewController == null) || (view == _CurrentViewController.View))) {
				return false;
			}

			if (view.IsTransitioning) {
				return false;
			}
			
			// Hold Blockers: this controller's, or its root's where it has none of its own (a storyboard made in code).
			bool shouldBlock = view.ShouldBlockInputWhileTransitioning;
			NavigationController blocker = shouldBlock && _InputBlocker == null ? RootWithInputBlocker() : this;
			if (shouldBlock) {
				blocker.IncrementInputBlockerRefCount();
			}
			
			view.IsTransitioning = true;
			if (direction == TransitionDirection.Out) {
				view.InternalWillTransitionOut(null);
			}else{
				view.InternalWillTransitionIn();
			}
			
			Animation.AnimationCompletedDelegate callback = (Animation anim) => {
				view.IsTransitioning = false;
				if (shouldBlock) {
					blocker.DecrementInputBlockerRefCount();
				}
				if (direction == TransitionDirection.Out) {
					view.InternalDidTransitionOut();
					view.IsTransitioning = false;
					view.PrepareForDestroy(_AnimationController);
					Destroy(view.gameObject);
				}else{
					view.InternalDidTransitionIn();
					view.IsTransitioning = false;
				}
			};

			if (animation != null) {
				animation.OnAnimationCompleted += callback;
				view.Animation = animation;
				_AnimationController.StartAnimation(animation);
			}else{
				callback(animation);
			}
			return true;
		}

		/// <summary>
		/// Attaches the action handler, stamps the current frame count, then routes through the
		/// queue.
		/// </summary>
		public AlertView ShowAlert(AlertDescription description, AlertActionDelegate callback) {
			description.OnAlertAction = callback;
			description.TimeStamp = UnityEngine.Time.frameCount;
			return ShowAlert(description);
		}
		
		// Lets you slot an alert to be displayed when the current one finishes.
		AlertView ShowAlert(AlertDescription description) {
			// Without the Queue flag, every alert is dismissed and the queue cleared first. The
			// current description is then put back and one description dequeued; if that is the
			// current one, the shown alert is returned unchanged.
			if ((description.PolicyFlags & AlertPolicyFlag.Queue) != 0) {
				_AlertQueue.Enqueue(description, false);
			}else{
				DismissAllAlerts();
				_AlertQueue.Enqueue(description, false);
			}

			AlertDescription last = _CurrentAlertDescription;
			_AlertQueue.Enqueue(last, false);
			_CurrentAlertDescription = _AlertQueue.Dequeue();

			if (_CurrentAlertDescription != null) {
				if (_CurrentAlertDescription == last) {
					return _CurrentAlert; // Technically this should be safe to return but still -.-
				}
				AlertView view = ShowAlert(_CurrentAlertDescription.Title, _CurrentAlertDescription.Message, _CurrentAlertDescription.ButtonFlags, _CurrentAlertDescription.Identifier, last);
				if ((description.PolicyFlags & AlertPolicyFlag.Persist) != 0) {
					view.IsPersistent = true;
				}
				// Removing before adding leaves the handler attached exactly once, even when the
				// same description is shown again.
				view.OnAlertAction -= _CurrentAlertDescription.OnAlertAction;
				view.OnAlertAction += _CurrentAlertDescription.OnAlertAction;
				return view;
			}
			return null;
		}
		
		// You probably don't want this.
		AlertView ShowAlert(string title, string message, AlertButtonFlag buttonFlags, string identifier = "default_alert", AlertDescription previous = null) {
			if (previous != null) {
				ForegroundView.RemoveSubview(previous.Identifier, Animation.FadeOut);
			}

			View view = ForegroundView.AddSubview(identifier, Animation.FadeIn, true);

			if (!(view is AlertView)) {
				ForegroundView.RemoveSubview(identifier, null);
				Debug.LogWarning("Alert view is not of type \"AlertView\"! Make sure you have a type AlertView on your prefab with identifier '" + identifier + "'");
				return null;
			}

			_CurrentAlert = view as AlertView;			
			_CurrentAlert.InitializeAlertWithOptions(title,
			                                         message,
			                                         (AlertButtonFlag.OK & buttonFlags) != 0,
			                                         (AlertButtonFlag.Cancel & buttonFlags) != 0,
			                                         (AlertButtonFlag.Close & buttonFlags) != 0);

			return _CurrentAlert;
		}
		
		/// <summary>
		/// Even for a null alert, the next queued description is then shown if the queue holds any.
		/// </summary>
		public void DismissAlert(AlertView alertView) {
			if (alertView != null) {
				if (alertView.ActionHandlingInProgress && alertView.EventHandled) {
					Debug.LogWarning("Warning! You marked an event as handled but still tried to dismiss an alert in the action response. This is unsupported behaviour.");
				}

				if (alertView == _CurrentAlert) {
					_CurrentAlert = null;
					_CurrentAlertDescription = null;
				}
				// An alert still fading in (shown as a transition starts) ends its fade first: a view in transition refuses another.
				_AnimationController.EndAnimation(alertView.Animation);
				ForegroundView.RemoveSubview(alertView, Animation.FadeOut);
			}
			
			if (_AlertQueue.Count > 0) {
				AlertDescription description = _AlertQueue.Dequeue();
				ShowAlert(description);
			}
		}

		public bool IsAlertBeingShown {
			get {
				return _CurrentAlert != null;
			}
		}
		
		/// <summary>
		/// The queue is cleared first so that DismissAlert finds nothing queued to show next.
		/// </summary>
		public void DismissAllAlerts() {
			_AlertQueue.Clear();
			DismissAlert(_CurrentAlert);
		}
		
		/// <summary>
		/// Called on every screen transition: only an alert marked persistent survives it, and
		/// dismissing the current one may bring up the next queued description.
		/// </summary>
		void TransitionAlertViews() {
			_AlertQueue.Transition();

			if (_CurrentAlert != null && !_CurrentAlert.IsPersistent) {
				DismissAlert(_CurrentAlert);	
			}	
		}
	}
}
