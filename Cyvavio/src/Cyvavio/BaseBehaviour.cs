using UnityEngine;

namespace Cyvavio {
  /// <summary>
  /// Base of the app's behaviours. Start runs OnLoad once (subclasses use OnLoad instead of Start),
  /// then callbacks are registered; they are unregistered on each disable (a screen a pushed one
  /// covers, or one left) and registered again on each enable after that, as screens pair what
  /// they add on each transition in with UnregisterCallbacks.
  /// </summary>
  public partial class BaseBehaviour : MonoBehaviour {
    private bool _IsLoaded = false;
    private bool _CallbacksRegistered = false;

    public bool IsLoaded { get { return _IsLoaded; } }

    protected virtual void Awake() {
    }

    protected virtual void Start() {
      Load();
    }

    /// <summary>
    /// What Start does, once: the navigation calls it to load a screen before its first transition.
    /// </summary>
    public void Load() {
      if (_IsLoaded) {
        return;
      }
      OnLoad();
      _IsLoaded = true;
      DidLoad();
      Register();
    }

    /// <summary>Runs after OnLoad, before the callbacks are registered (a view controller's ViewDidLoad).</summary>
    protected virtual void DidLoad() {
    }

    protected virtual void OnEnable() {
      if (_IsLoaded) {
        Register();
      }
    }

    protected virtual void OnDisable() {
      if (_CallbacksRegistered) {
        _CallbacksRegistered = false;
        UnregisterCallbacks();
      }
    }

    protected virtual void OnDestroy() {
      if (_CallbacksRegistered) {
        _CallbacksRegistered = false;
        UnregisterCallbacks();
      }
      if (_IsLoaded) {
        OnUnload();
      }
    }

    protected virtual void OnUnload() {
    }

    protected virtual void OnLoad() {
    }

    protected virtual void RegisterCallbacks() {
    }

    protected virtual void UnregisterCallbacks() {
    }

    private void Register() {
      if (!_CallbacksRegistered) {
        _CallbacksRegistered = true;
        RegisterCallbacks();
      }
    }

    public string Name() {
      return gameObject.name;
    }
  }
}
