/*
 * Controls a slide-in navigation menu: a menu button shows it, a blocker button hides it, and list
 * rows route to other views, the store or external pages. Badge totals from GlobalNavCellBinding
 * toggle a badge on the menu button. Show and Hide move the menu panel by its parent's height and
 * share _IsAnimating, so further show, hide or row selections are ignored while either animation
 * runs. Badge updates are subscribed in Awake, button listeners in WillTransitionIn and row
 * selection in DidTransitionIn; the binding and directed-task handlers are removed in
 * WillTransitionOut.
 */
using Cyvavio;
using Cyvavio.AudioMetaData;
using AudioMetaData = Cyvavio.AudioMetaData;
using Cyvavio.Audio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is the global nav view of the waffle menu.
/// </summary>
public class GlobalNavView : View
{
  // Embedded URLs
  public const string STORE_URL = "http://go.shop.example/cars";
  public const string GUIDE_URL = "http://go.shop.example/app-guide";

  #pragma warning disable 649

  [SerializeField]
  private GameObject _MenuBadge;

  [SerializeField]
  private OverdriveButton _MenuButton;

  [SerializeField]
  private OverdriveButton _BlockerButton;

  [SerializeField]
  private RectTransform _MenuTransform;

  [SerializeField]
  private Button _PrivacyButton;
    
  [SerializeField]
  private Button _TermsButton;

  [SerializeField]
  private ListView _ListView;
  [SerializeField]
  private GlobalNavCellDataSource _ListViewDataSource;
  [SerializeField]
  private GlobalNavCellBinding _ListViewCellBinding;

  #pragma warning restore 649

  private AnimationController _AnimationController;

  private TranslateAnimation _ShowAnimation;
  private TranslateAnimation _HideAnimation;

  private bool _IsAnimating = false;

  private void Awake() {
    // Reuses any AnimationController in the scene and adds one to this object only if none exists.
    _AnimationController = UnityEngine.Object.FindObjectOfType<AnimationController>();
    if (_AnimationController == null) {
      _AnimationController = gameObject.AddComponent<AnimationController>();
    }

    // Subscribed in Awake, before WillTransitionIn calls ForceInitialize, so counts raised while
    // cells first bind already reach the menu badge.
    _ListViewCellBinding.OnBadgeCountUpdate += OnBadgeUpdate;
  }

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    _MenuButton.onClick.AddListener(Show);
    _BlockerButton.onClick.AddListener(Hide);

    _PrivacyButton.onClick.AddListener(() => {
      GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
      Application.OpenURL(CyvavioUrlHelper.GetPrivacyPolicyUrl());
    });

    _TermsButton.onClick.AddListener(() => {
      GameAudioClient.PostUIEvent(AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
      Application.OpenURL(CyvavioUrlHelper.GetTermsOfServiceUrl());
    });

    // Forces the list to build and bind its cells, which attaches the badges and registers their
    // sources.
    _ListView.ForceInitialize();
  }

  protected override void WillTransitionOut() {
    _ListViewCellBinding.OnBadgeCountUpdate -= OnBadgeUpdate;
    _ListViewCellBinding.OnCellSelect -= OnCellSelect;
    ApplicationServices.DirectedTaskService.OnDirectedTaskComplete -= OnDirectedTaskComplete;
    base.WillTransitionOut();
    StopAllCoroutines();
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();
    // Row selection is wired only once the transition in has finished, so taps during the
    // transition do nothing.
    _ListViewCellBinding.OnCellSelect += OnCellSelect;
  }

  private void OnBadgeUpdate(int badgeCount) {
    _MenuBadge.SetActive(badgeCount > 0);
  }

  private void OnCellSelect(int cellIndex) {
    if(_IsAnimating) return;

    GlobalNavCellData cellData = _ListViewDataSource.GetItemAtIndex(cellIndex) as GlobalNavCellData;
    // A missing row or an empty destination just closes the menu.
    if(cellData == null || string.IsNullOrEmpty(cellData.DestinationViewName)) { Hide(); return; }

    // When the store is enabled, this logs entry, marks the store visited and falls through to the
    // transition-type navigation below; otherwise it opens the external store link and returns
    // without hiding the menu.
    if(cellData.DestinationViewName == "store_storyboard") {
      // Open up web store
      if (ApplicationServices.StoreService.ShouldShowStore()) {
        var locale = ApplicationServices.GetCurrentLocale();
        DAS.EventWithFunnelIdAsGroup("app.store.enter", "GlobalNavView");
        DAS.EventWithFunnelIdAsGroup("app.store.enter.geo_error", locale.Locale);
        ApplicationServices.StoreService.VisitStore();
        ApplicationServices.StoreService.ShowSpecificTab = false;
      }
      else {
        Application.OpenURL(STORE_URL);
        return;
      }
    }

    // Fire the Power Up Around the track directed task.
    if (cellData.DestinationViewName == "guide") {
      // Removing before adding keeps a single subscription however often the guide row is
      // selected.
      ApplicationServices.DirectedTaskService.OnDirectedTaskComplete -= OnDirectedTaskComplete;
      ApplicationServices.DirectedTaskService.OnDirectedTaskComplete += OnDirectedTaskComplete;
      // Completion of the raised task arrives in OnDirectedTaskComplete, which shows a celebration
      // modal on this view's navigation controller.
      ApplicationServices.DirectedTaskService.RequestRaiseTask(new DirectedTaskPrimaryEvent(DirectedTaskPrimaryType.DrivePowerUpAround, 2), new DirectedTaskEventModifier[0]);

      Application.OpenURL(GlobalNavView.GUIDE_URL);

      Hide();
      return;
    }

    NavigationType type = cellData.TransitionType;

    // SEGUE navigates like PUSH, and other types do nothing; the menu is not hidden on these
    // paths.
    switch(type) {
      case NavigationType.PUSH: {
        NavigationController.Push(cellData.DestinationViewName);
        break;
      }
      case NavigationType.MODAL: {
        NavigationController.PresentModal(cellData.DestinationViewName);
        break;
      }
      case NavigationType.SEGUE: {
        NavigationController.Push(cellData.DestinationViewName);
        break;
      }
    }

  }

  private void OnDirectedTaskComplete(ulong directedTask) {
    ApplicationServices.DirectedTaskService.ShowCelebrationModal(NavigationController, directedTask);
  }

  public void Show() {
    if(_IsAnimating) return;
    _IsAnimating = true;

    _MenuButton.gameObject.SetActive(false);

    _BlockerButton.gameObject.SetActive(true);

    // The parent's height is the offset between the shown position (zero) and the hidden position
    // (0, height).
    float hiddenMenuHeight = ((RectTransform)_MenuTransform.parent.transform).rect.height;

    // Slides from hidden to shown over 500 ms; the flag is cleared only when the animation
    // completes.
    _ShowAnimation = new TranslateAnimation(_MenuTransform, new Vector2(0, hiddenMenuHeight), Vector2.zero);
    _ShowAnimation.DurationMilliseconds = 500;
    _ShowAnimation.Easing = Easing.CubicEaseOut;
    _ShowAnimation.OnAnimationCompleted += (animation) => {
      _IsAnimating = false;
    };

    _AnimationController.StartAnimation(_ShowAnimation);
  }

  public void Hide() {
    if(_IsAnimating) return;
    _IsAnimating = true;

    float hiddenMenuHeight = ((RectTransform)_MenuTransform.parent.transform).rect.height;

    // Reverses the show motion over 300 ms; the menu and blocker buttons swap back only after it
    // finishes.
    _HideAnimation = new TranslateAnimation(_MenuTransform, Vector2.zero, new Vector2(0, hiddenMenuHeight));
    _HideAnimation.DurationMilliseconds = 300;
    _HideAnimation.Easing = Easing.CubicEaseOut;
    _HideAnimation.OnAnimationCompleted += (animation) => {
      _IsAnimating = false;
      _MenuButton.gameObject.SetActive(true);
      _BlockerButton.gameObject.SetActive(false);
    };

    _AnimationController.StartAnimation(_HideAnimation);
  }
}
