/*
 * Drives the post-race results screen. On load it builds a progression overlay as a child, reads
 * the lobby's final standings to decide whether the local player won, and only then wires the
 * home, continue and rematch buttons, whose visibility depends on host, tournament and open-play
 * state. Handlers either pop to another screen or, for a host rematch, send a rematch request and
 * segue only on success. An exit alert is kept in a field so that a transition out can dismiss it.
 * Disabling the view syncs profile data for a logged-in account.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using Cyvavio.RequestService;
using Cyvavio.MatchService;

public class Results_ViewController : Cyvavio.Core.UI.Navigation.ViewController {
  private const float RESULTS_BUTTON_Y_OFFSET = -300.0f;

  [SerializeField]
  private UnityEngine.UI.Button ShareButton;

  [SerializeField]
  private OverdriveButton Tournament_ContinueButton;

  [SerializeField]
  private OverdriveButton Tournament_RematchButton;

  [SerializeField]
  private OverdriveButton Tournament_HomeButton;

  [SerializeField]
  private OverdriveButton OpenPlay_RematchButton;

  [SerializeField]
  private OverdriveButton OpenPlay_HomeButton;

  [SerializeField]
  private GameObject _TournamentButtonHolder;

  [SerializeField]
  private GameObject _OpenPlayButtonHolder;


  // prefab refs
  [SerializeField]
  private OverdriveButton _HomeButton;
  [SerializeField]
  private OverdriveButton _RematchButton;
  [SerializeField]
  private OverdriveButton _ContinueButton;
  [SerializeField]
  private GameObject _ButtonsContainer;

  private Button HomeButtonRef;

  /// <summary>
  /// OnLoad replaces this with a freshly instantiated ProgressionOverlayView prefab, so any value
  /// assigned in the inspector is overwritten.
  /// </summary>
  [SerializeField]
  private ProgressionOverlayView _ProgressionView;

  [SerializeField]
  private ListView _PlayerSlotList;

  /// <summary>
  /// LoadLobbyData sets this before InitializeButtons reads it to decide whether a tournament host
  /// sees Continue.
  /// </summary>
  private bool _IsWinner;
  private Lobby _Lobby;

  private System.Collections.Generic.List<string> _ProfileLootItems = new System.Collections.Generic.List<string>();
  private System.Collections.Generic.List<string> _GarageLootItems = new System.Collections.Generic.List<string>();

  private string _SegueIdentifier;
  private uint _StarsAwarded;
  private uint _PointsAwarded;
  /// <summary>
  /// Holds the open exit alert. Both alert button callbacks clear it, so WillTransitionOut
  /// dismisses only an alert that is still showing.
  /// </summary>
  private AlertView _AlertView;

  private bool _DidAnimate = false;


  protected override void OnLoad() {
    base.OnLoad();
    DAS.Debug("Results", "OnLoad");

    // The overlay must be initialized before LoadLobbyData runs, because that method applies
    // profile and vehicle data to it.
    _ProgressionView = PrefabLoader.Instance.InstantiatePrefab("ProgressionOverlayView").GetComponent<ProgressionOverlayView>();
    _ProgressionView.gameObject.transform.SetParent(transform);
    _ProgressionView.Initialize();

    // disable the profile button
    //
    _ProgressionView.DisableProfileButton();
    _ProgressionView.ProfileButton.transition = Selectable.Transition.None;
    _ProgressionView.GarageButton.onClick.AddListener(GarageButtonClicked);
    _ProgressionView.TracksButton.onClick.AddListener(TracksButtonClicked);

    _Lobby = Context.Lobby;

    // When the lobby has no data this returns early, and the home, continue and rematch buttons
    // get no listeners.
    LoadLobbyData();

    ShareButton.onClick.AddListener(() => {
      PerformSegueWithIdentifier("Share_Push");
    });
  }

  protected override void DidTransitionIn() {
    base.DidTransitionIn();

    var scrollRect = _PlayerSlotList.gameObject.GetComponent<ScrollRect>();
    scrollRect.vertical = false;
  }

  protected override void WillTransitionOut() {
    if (_AlertView != null) {
      _AlertView.DismissAlertView();
      _AlertView = null;
    }
  }

  protected override void OnEnable() { base.OnEnable(); }
  protected override void OnDisable() {
    base.OnDisable();

    if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
    {
      Cyvavio.ApplicationServices.AccountService.SyncProfileData(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }
  }

  private void LoadLobbyData() {

    var lobbyData = _Lobby.LobbyData;

    if (lobbyData == null) {
      return;
    }

    var localVehicleModel = lobbyData.LocalPlayer.Vehicle.ModelId;

    // Drones are removed from the ranking, and the filtered list is used here only for the debug
    // count.
    var playerDataList = lobbyData.GetRankedPlayerData().Where(data => !data.IsDrone()).ToList();

    DAS.Debug("Results", "LoadLobbyData: " + playerDataList.Count + " players");

    // Rank 0 is first place, so only the top finisher counts as the winner.
    _IsWinner = ScoreHelper.GetResultRank(lobbyData, lobbyData.LocalPlayer) == 0;

    // The overlay first gets the context's previous profile data, then the vehicle level from the
    // current local profile.
    _ProgressionView.ApplyProfile(Context.prevProfData);

    var profileData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
    _ProgressionView.VehicleLevelView.SetVehicleLevel(profileData, localVehicleModel);
    _ProgressionView.ApplyVehicle(lobbyData.LocalPlayer.Vehicle);

    InitializeButtons();
  }

  private void InitializeButtons() {

    // This one Match instance is captured by every handler registered below.
    var match = new Match();

    _HomeButton.onClick.AddListener(() => {
      // Because && binds tighter than ||, the alert appears when a non-local lobby exists or when
      // the match has remote players. For example, a local lobby with a remote player still shows
      // the alert.
      if (_Lobby.DoesLobbyExist && !_Lobby.LobbyData.IsLocalGame || match.HasRemotePlayers) {
        _Lobby.StartOptions = Lobby.LobbyStartOptions.None;
        ShowExitAlert();
      } else {
        PerformSegueWithIdentifier("Home_Pop");
      }
    });

    if (match.IsHost) {
      // For a host, a tournament winner and any open-play match get Continue, and every tournament
      // gets Rematch. A losing tournament host therefore sees only Rematch and Home.
      var showContinue = ((match.IsTournament && _IsWinner) || match.IsOpenPlay);
      var showRematch = match.IsTournament;

      _RematchButton.gameObject.SetActive(showRematch);
      _ContinueButton.gameObject.SetActive(showContinue);

      _ContinueButton.onClick.AddListener(() => {
        KillOverlay();

        if (match.IsOpenPlay) {
          Rematch("Exit_Rematch_Pop");
        } else {
          var profileData = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile();
          // The profile's current mission index picks the mission. The first mission in a chapter
          // takes a different segue from the missions after it.
          var index = profileData.GetCurrentMission();
          var missions = CampaignData.CurrentCampaign.GetAllMissions();
          var currentMission = missions[index];

          Rematch(currentMission.IsFirstInChapter ? "Continue_Pop" : "Continue_Mission_Pop");
        }
      });

      _RematchButton.onClick.AddListener(() => {
        KillOverlay();

        Rematch("Exit_Rematch_Pop");
      });
    } else {
      // A non-host sends no rematch request; it marks the lobby to start as a rematch and pops.
      _RematchButton.gameObject.SetActive(false);
      _ContinueButton.gameObject.SetActive(true);

      _ContinueButton.onClick.AddListener(() => {
        _Lobby.StartOptions = Lobby.LobbyStartOptions.Rematch;
        KillOverlay();
        PerformSegueWithIdentifier("Continue_Pop");
      });
    }
  }

  private void Rematch(string segueOnSuccess) {
    // Interaction is blocked while the request is pending so a second tap cannot send another. The
    // callback restores it whether or not the request succeeds, and a failure leaves the screen in
    // place.
    _ButtonsContainer.GetComponent<CanvasGroup>().interactable = false;

    var request = new RematchRequest((response, success) => {
      _ButtonsContainer.GetComponent<CanvasGroup>().interactable = true;

      if (success) {
        PerformSegueWithIdentifier(segueOnSuccess);
      }
    });

    GameManager.RequestSession.SendRequest(request);
  }

  private void ShowExitAlert() {
    // Clients and hosts share the title key but get different message keys.
    var localizedMsg = !new Match().IsHost ? "carSelect.clientExitMatchAlert.message" : "lobbyTeardown.hostDisband.message";
    _AlertView = AlertView.CreateInstance("carSelect.clientExitMatchAlert.title", localizedMsg);

    _AlertView.SetButtonOne("cyvavioButton.confirm", () => {
      _AlertView = null;
      PerformSegueWithIdentifier("Home_Pop");
    });

    _AlertView.SetCancelButton("cyvavioButton.cancel", () => {
      _AlertView = null;
    });

    _AlertView.ShowAlertView(gameObject);
  }

  private void PushViewControllerWithPrefabName(string name) {
    // Without a navigation controller nothing is instantiated. A prefab that has no ViewController
    // component is instantiated but not pushed.
    if (NavigationController != null) {
      var prefab = PrefabLoader.Instance.InstantiatePrefab(name);
      var vc = prefab.GetComponent<ViewController>();

      if (vc != null) {
        NavigationController.PushViewController(vc, SegueAnimationTransition.AnimationType.Fade, 0.3f);
      }
    }
  }

  private void ProfileButtonClicked() {
    PushViewControllerWithPrefabName("Profile_Storyboard_OD");
  }

  public void GarageButtonClicked() {
    // manually unlock the data screens
    SceneDirector.Instance.OnboardingDirector.GarageDataBlock = false;

    PerformSegueWithIdentifier("Garage_Push");
  }

  private void TracksButtonClicked() {
    PushViewControllerWithPrefabName("Tracks_Storyboard_OD");
  }

  private void KillOverlay() {
    // KillCurrentScene is called only when an overlay is currently set.
    var overlayScene = SceneDirector.Instance.OverlayDirector.CurrentOverlay;

    if (overlayScene != null) {
      SceneDirector.Instance.OverlayDirector.KillCurrentScene();
    }
  }

  private void ShowButtonsContainer() {
    _ButtonsContainer.SetActive(true);
  }
}
