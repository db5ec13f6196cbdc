using Cyvavio.UI;
using Cyvavio.DriveEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using UnityEngine;

namespace Cyvavio.RequestService
{
  // we want a usable simple response object
  /// The class we use to package a successful request and give any and all data if need be to the other side
  ///   for that request.
  public class Response
  {
    private Request _Request;

    public Response (Request r)
    {
      _Request = r;
    }

    public Request Request
    {
      get { return _Request; }
    }
  }

  /// <summary>
  /// A lobby change sent to the server whose result is judged by re-reading lobby data on each
  /// update. The callback runs at most once, with success or failure; a timeout reports failure
  /// unless the condition already holds.
  /// </summary>
  public abstract class Request
  {
  
    public delegate void NotifyEvent();

    public NotifyEvent OnNotify;
    /// <summary>
    /// A general nomenclature utility class for easy recognition of what sorts of
    ///   requests are in play.
    /// </summary>
    public class RequestSession
    {

      private Cyvavio.Core.UI.Navigation.ViewController _ViewController;
      private List<Request> _requests = new List<Request>();
      private bool _Ending;

      public RequestSession(Cyvavio.Core.UI.Navigation.ViewController view)
      {
        _ViewController = view;
      }

      public RequestSession()
      {

      }

      public Cyvavio.Core.UI.Navigation.ViewController ViewController { get { return _ViewController; } }
      public void SendRequest (Request r)
      {
        if (_Ending) { r.ExecuteCallback(false); return; } // sent by a callback as the session ends: fails unsent
        _requests.Add (r);
        r.Session = this;
        r.Send();
      }

      /// <summary>
      /// Stops timers and unhooks every request sent through this session, then reports failure to
      /// any request whose callback has not run yet; one sent while it ends fails at once.
      /// </summary>
      public void EndSession()
      {
        _Ending = true;
        List<Request> copy = _requests.ToList();

        foreach (var r in copy)
        {
          EndRequest(r);
          r.ExecuteCallback(false);
        }
        _requests.Clear();
        _Ending = false;
      }
    }

    public RequestSession Session { get; private set; }

    #region Public members
    /// <summary>
    /// The timeout can only be changed before Send; later writes are ignored.
    /// </summary>
    public int Timeout {
      get { return _LifeSpanMilliseconds; }
      set {
        if (!_HasBeenSent)
        {
          _LifeSpanMilliseconds = value;
        }
      }
    }

    /// <summary>
    /// Compares seconds with a field named in milliseconds, so the default 10000 allows 10000
    /// seconds here. The Timer in Send uses the same number as milliseconds, which is ten seconds.
    /// </summary>
    protected bool IsExpired { 
      get
      {
        TimeSpan time = DateTime.Now - _CreatedTime;
        return time.Duration().TotalSeconds > _LifeSpanMilliseconds;
      } 
    }

    protected bool IsInGroup { get { return _IsInGroup; } }
    protected bool IsSuccess {
      get
      {
        return !IsExpired && SuccessCondition;
      }
    }

    #endregion

    #region Protected members
    protected Action<Response, bool> Callback;

    /// <summary>
    /// The condition used to determine if a proper request was applied explicitly
    /// </summary>
    protected abstract bool SuccessCondition { get; }
    /// <summary>
    /// Send a server request of interest.
    /// </summary>
    protected abstract void ServerRequest();
    /// <summary>
    /// As the name suggests, handle a response from the queue for server responses matching
    ///   a filter condition against the IsSuccess for the Request handled
    /// </summary>
    protected virtual void HandleServerEvent()
    {
      HandleCallback();
    }
    /// <summary>
    /// Feed the end result from the current request back into the callbacks using Response-Request-Success/Failure combo.
    /// NOTE: Special care is made to filter out all possible double inputs into our underlying callbacks 
    ///   since some requests are recursive and made generically possible by inheritance.
    /// OnNotify will be called only when a success format is complete. 
    /// Timeout will also execute if the request is not complete but hit the specified timeout with success being false.
    /// </summary> 

    /// <summary>
    /// This needs to be protected due to possible multiple paths for termination based on callback execution
    /// </summary>
    /// <param name="success">If set, is success.</param>
    protected virtual void ExecuteCallback (bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback (new Response (this), success);
      }
    }

    /// <summary>
    /// OnNotify fires on every update, success or not, so a parent group or sequence can re-check.
    /// A grouped request stays hooked after success, because a later update may undo it and the
    /// group must see that.
    /// </summary>
    protected void HandleCallback()
    {
      if (IsExpired)
      {
        ExecuteCallback (false);
      }
      else if (IsSuccess)
      {
        ExecuteCallback (true);
      }
      
      // Main thread will be handling actually delivering this event message, but we have exactly
      //   one thread issuing this raw event.
      if (OnNotify != null)
      {
        OnNotify();
      }
      
      // Need to filter requests in groups from their immediate succesful requests
      if ((IsSuccess && !IsInGroup) || IsExpired)
      {
        // When deletion is occurring in the callback itself is a complicated 
        //   deadlock
        UnregisterServerEvent();
      }
    }
    #endregion

    protected Dictionary<string, object> _Data;
    protected bool _Executed;
    protected int _LifeSpanMilliseconds = 10000;
    protected Request(Action<Response, bool> callback = null)
    {
      _CreatedTime = DateTime.Now;
      Callback = callback;
    }
    
    protected virtual void RegisterServerEvent()
    {
      Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected virtual void UnregisterServerEvent()
    {
      Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }

    // Stick this inside a timer for event raise.
    /// <summary>
    /// Calls the registration of the server event and sends the request out to the server.
    /// </summary>
    protected void Send()
    {
      if (!_HasBeenSent)
      {
        // Bypass the registration if this request already succeeds
        if (!IsInGroup && IsSuccess)
        {
          HandleCallback();
        }
        else
        {
          RegisterServerEvent();
          ServerRequest();
          _Timer = new Timer(_LifeSpanMilliseconds);
          // Timers.Timer fires on a pool thread; the unhook and callback are sent to the main
          // thread, and the timer is disposed on the pool thread after it fires once.
          _Timer.Elapsed += delegate(object sender, System.Timers.ElapsedEventArgs e)
          {
            // This way callbacks for all platforms come back on the main thread
            DispatchQueue.MainThreadDispatchQueue.Async(() => {
                UnregisterServerEvent();
                if (!_Executed)
                {
                  ExecuteCallback(IsSuccess);
                }
            });
            _Timer.Stop();
            _Timer.Dispose();
          };
          _Timer.Start();
        }
        _HasBeenSent = true;
      }
    }

    private DateTime _CreatedTime;
    private bool _HasBeenSent;
    private bool _IsInGroup;
    private Timer _Timer;

    #region Inherited access members
    protected static bool GetSuccess(Request r) { return r.IsSuccess; }
    protected static bool GetExpired(Request r) { return r.IsExpired; }
    protected static void SetInGroup(Request r, bool isInGroup) { r._IsInGroup = isInGroup; }
    protected static void SendRequest (Request r) { r.Send(); }
    protected static void EndRequest (Request r) { if (r._Timer != null) { r._Timer.Stop(); r._Timer.Dispose(); } r.UnregisterServerEvent(); }
    #endregion
  }

  /// <summary>
  /// Request group executed in a single callback
  /// </summary>
  public class GroupRequest : Request
  {
    protected List<Request> _Requests = new List<Request>();

    /// <summary>
    /// Members are marked as grouped before the group is sent; AddRequest must also be called
    /// before sending, or the added request is neither hooked nor sent.
    /// </summary>
    public GroupRequest(IEnumerable<Request> requests, Action<Response, bool> callback) : base(callback)
    {
      if (requests != null)
      {
        foreach (var r in requests)
        {
          SetInGroup(r, true);
        }
        _Requests.AddRange(requests);
      }
    }

    protected override bool SuccessCondition
    {
      get
      {
        return _Requests.All(GetSuccess);
      }
    }

    public void AddRequest(Request r)
    {
      if (r != null)
      {
        SetInGroup(r, true);
        _Requests.Add(r);
      }
    }
    
    protected override void RegisterServerEvent()
    {
      foreach (var request in _Requests)
      {
        request.OnNotify += HandleServerEvent;
      }
    }
    /// <summary>
    /// Unhooks from the members and also detaches each member from the lobby event and stops its
    /// timer, since grouped members never unhook themselves.
    /// </summary>
    protected override void UnregisterServerEvent()
    {
      foreach (var request in _Requests)
      {
        request.OnNotify -= HandleServerEvent;
        EndRequest (request);
      }
    }

    protected override void ServerRequest()
    {
      foreach (var request in _Requests)
      {
        SendRequest (request);
      }
    }
  }

  /// <summary>
  /// Sends the first request; when it succeeds it is removed and the next one is sent. The callback
  /// reports success only after the list empties. Members are not marked as grouped, so each one
  /// unhooks itself once it succeeds.
  /// </summary>
  public class SequenceRequest : Request
  {
    protected List<Request> _Requests = new List<Request>();
    private bool _AllCompleted = false;
    private Dictionary<Request, NotifyEvent> _Handlers = new Dictionary<Request, NotifyEvent>();

    public SequenceRequest(IEnumerable<Request> requests, Action<Response, bool> callback) : base(callback)
    {
      if (requests != null)
      {
        _Requests.AddRange(requests);
      }
    }

    protected override bool SuccessCondition
    {
      get { return _AllCompleted; }
    }

    /// <summary>
    /// Any member's expiry fails the whole sequence immediately. The list shrinks as members
    /// succeed, so Unregister later only reaches members still pending.
    /// </summary>
    protected void HandleServerEvent(Request r)
    {
      if (GetExpired (r))
      {
        ExecuteCallback (false);
      }
      else if (GetSuccess (r))
      {
        _Requests.Remove (r);
        if (_Requests.Count > 0)
        {
          SendRequest (_Requests [0]);
        }
        else
        {
          _AllCompleted = true;
          ExecuteCallback (_AllCompleted);
        }
      }

      // Main thread will be handling actually delivering this event message, but we have exactly
      //   one thread issuing this raw event.
      if (OnNotify != null)
      {
        OnNotify();
      }

      // Need to filter requests in groups from their immediate succesful requests
      if ((IsSuccess && !IsInGroup) || IsExpired)
      {
        // When deletion is occurring in the callback itself is a complicated 
        //   deadlock
        UnregisterServerEvent();
      }
    }

    /// <summary>
    /// Register all of the asynchronous requests available to the group in the event the sequence is broken
    /// </summary>
    protected override void RegisterServerEvent()
    {
      foreach (var r in _Requests)
      {
        Request request = r;
        // The per-request lambda is stored so the same delegate instance can be removed; an
        // anonymous delegate written again would not match.
        NotifyEvent handler = delegate { HandleServerEvent (request); };
        _Handlers[request] = handler;
        r.OnNotify += handler;
      }
    }

    protected override void UnregisterServerEvent()
    {
      foreach (var r in _Requests)
      {
        NotifyEvent handler;
        if (_Handlers.TryGetValue(r, out handler))
        {
          r.OnNotify -= handler;
          _Handlers.Remove(r);
        }
        EndRequest (r);
      }
    }

    protected override void ServerRequest()
    {
      // If at least one exists go ahead and send the base sequence to the command layer
      if (_Requests.Count > 0)
      {
        SendRequest (_Requests [0]);
      }
    }
  }

  #region Communication Requests

  public class PlayModeRequest : Request
  {
    private DriveEngine.Core.PlayMode _PlayMode;

    protected new Action<Response, bool, DriveEngine.Core.PlayMode> Callback;

    public PlayModeRequest(DriveEngine.Core.PlayMode playmode, Action<Response,bool,DriveEngine.Core.PlayMode> callback = null)
      : base(null)
    {
      Callback = callback;
      _PlayMode = playmode;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _PlayMode);
      }
    }

    protected override bool SuccessCondition
    {
      get
      {
        // Succeeds when the lobby type matches the requested mode: Public for Singular, Tournament
        // for Tournament. The server call only re-sends the current game type and score.
        if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData != null)
        {
          return  (Cyvavio.ApplicationServices.GameService.CurrentLobbyData.LobbyType == Cyvavio.DriveEngine.GameService.GameLobbyType.OpenPlay   && 
                    _PlayMode == DriveEngine.Core.PlayMode.OpenPlay) || 
                  (  Cyvavio.ApplicationServices.GameService.CurrentLobbyData.LobbyType == Cyvavio.DriveEngine.GameService.GameLobbyType.Tournament   && 
                    _PlayMode == DriveEngine.Core.PlayMode.Tournament);
        }
        return false;
      }
    }

    protected override void ServerRequest()
    {
      Cyvavio.ApplicationServices.GameService.SendSelectGameType(Cyvavio.ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId, (int)Cyvavio.ApplicationServices.GameService.CurrentLobbyData.ValueToReach);
    }
  }

  public class GameModeRequest : Request
  {
    private GameType _GameType;
    private int _Score;
    private bool _CheckScore = true;
    private bool _CheckGameType = true;

    protected new Action<Response, bool, GameType> Callback;

    public GameModeRequest(GameType gamemode, Action<Response,bool,GameType> callback = null)
      : base(null)
    {
      Callback = callback;
      _GameType = gamemode;
      _Score = 5;

      // The stored score index is clamped to the range 0..length-1; with 3 values, a stored 7
      // becomes 2. The bound comes from ScoreValues while the value comes from ScoreOptions.
      if (gamemode.ScoreValues.Length > 0)
      {
        int defaultIndex = -1;
        if (PlayerPrefs.HasKey("openPlay.defaultScoreIndex." + gamemode.Name))
        {
          defaultIndex = PlayerPrefs.GetInt("openPlay.defaultScoreIndex." + gamemode.Name);
        }
        else {
          defaultIndex = 0;
        }
        defaultIndex = System.Math.Min(defaultIndex, gamemode.ScoreValues.Length - 1);
        defaultIndex = System.Math.Max(defaultIndex, 0);
        _Score = gamemode.ScoreOptions[defaultIndex];
      }

      // This constructor checks only the game type, not the score.
      _CheckScore = false;
    }

    public GameModeRequest(int score, Action<Response, bool, GameType> callback = null) : base(null)
    {
      Callback = callback;
      _GameType = GameType.GetGameType(ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId);
      _Score = score;
      // This constructor checks only the score; the game type is taken from the current lobby,
      // which must exist.
      _CheckGameType = false;
    }

    public GameModeRequest(GameType gamemode, int score, Action<Response, bool, GameType> callback = null)
      : base(null)
    {
      Callback = callback;
      _GameType = gamemode;
      _Score = score;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _GameType);
      }
    }

    protected override bool SuccessCondition
    {
      get
      {
        if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData != null)
        {
          return  (Cyvavio.ApplicationServices.GameService.CurrentLobbyData.GameDefinitionId == _GameType.GameTypeId || !_CheckGameType) &&
                  (Cyvavio.ApplicationServices.GameService.CurrentLobbyData.ValueToReach == _Score || !_CheckScore);
        }
        return false;
      }
    }

    protected override void ServerRequest()
    {
      if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData != null)
      {
        Cyvavio.ApplicationServices.GameService.SendSelectGameType(_GameType.GameTypeId, _Score);
      }
    }
  }

  public class ModifierRequest : Request
  {
    private MG.MutatorData _ModifierData;
    private bool _Active;

    protected new Action<Response, bool, bool> Callback;
    public ModifierRequest(ushort modifier, bool active, MG.MutatorConfigData[] data, Action<Response,bool,bool> callback = null)
      : base(null)
    {
      Callback = callback;
      _ModifierData = new MG.MutatorData((MG.MutatorType)modifier, data);
      _Active = active;
    }

    public ModifierRequest(MG.MutatorData md, bool active, Action<Response,bool,bool> callback = null)
      : base(null)
    {
      Callback = callback;
      _ModifierData = md;
      _Active = active;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _Active);
      }
    }

    protected override bool SuccessCondition
    {
      get
      {
        if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData != null)
        {
          // Succeeds when the mutator's presence in the lobby equals the requested state, so a
          // deactivate request succeeds once the mutator is absent.
          return Cyvavio.ApplicationServices.GameService.CurrentLobbyData.ActiveMutators.Any(m => m.mutatorType == _ModifierData.mutatorType) == _Active;
        }
        return false;
      }
    }

    protected override void ServerRequest()
    {
      Cyvavio.ApplicationServices.GameService.SendSetMutatorState(_ModifierData, _Active);
    }
  }

  public class AddCommanderRequest : Request
  {
    private uint _CommanderID;
    private byte _SlotID;

    protected new Action<Response, bool, uint, byte> Callback;

    public AddCommanderRequest(uint commanderid, Action<Response, bool, uint, byte> callback = null)
      : base(null)
    {
      Callback = callback;
      _CommanderID = commanderid;
    }

    protected override void ExecuteCallback(bool success)
    {
      if (Callback != null && !_Executed)
      {
        _Executed = true;
        Callback(new Response(this), success, _CommanderID, _SlotID);
      }
    }

    protected override bool SuccessCondition
    {
      get
      {
        if (Cyvavio.ApplicationServices.GameService.CurrentLobbyData == null)
        {
          return false;
        }

        // Also records the slot where the commander landed, so the callback can report it.
        bool success = Cyvavio.ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Select(g => g.Value).Any(data => data.IsCommander() && data.GetCommander().CommanderId == _CommanderID);
        if (success)
        {
          _SlotID = Cyvavio.ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.Select(g => g.Value).First (data => data.IsCommander() && data.GetCommander().CommanderId == _CommanderID).SlotId;
        }
        return success;
      }
    }

    protected override void ServerRequest()
    {
      Cyvavio.ApplicationServices.GameService.SendSetSlotAI(_CommanderID, GrabOpenSlot(), DriveEngine.GamePlayerType.Ai);
    }

    /// <summary>
    /// Returns the first of slots 0..3 missing from the lobby, or 4 when all are taken.
    /// </summary>
    private byte GrabOpenSlot()
    {
      GamePlayerData playerPlaceholder;

      for (byte i = 0; i < 4; i++)
      {
        if (!Cyvavio.ApplicationServices.GameService.CurrentLobbyData.SlotPlayers.TryGetValue(i, out playerPlaceholder))
        {
          return i;
        }
      }
      return 4;
    }

    /// <summary>
    /// Ignores events for other commanders; reports failure once expired even if the server said
    /// success.
    /// </summary>
    protected void HandleServerEvent(uint commanderid, byte slotid, bool success)
    {
      if (commanderid != _CommanderID)
      {
        return;
      }
      _SlotID = slotid;

      ExecuteCallback(success && !IsExpired);
      
      if (OnNotify != null)
      {
        OnNotify();
      }

      // Dont want some sort of weird recursion from inheritance
      UnregisterServerEvent();
    }

    /// <summary>
    /// Hooks the three-argument handler; the base two-step handler is never registered for this
    /// request.
    /// </summary>
    protected override void RegisterServerEvent()
    {
      Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated += HandleServerEvent;
    }

    protected override void UnregisterServerEvent()
    {
      Cyvavio.ApplicationServices.GameService.OnGameLobbyDataUpdated -= HandleServerEvent;
    }
  }

  #endregion
}
