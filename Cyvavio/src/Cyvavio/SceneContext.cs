using UnityEngine;
using Cyvavio;

namespace Cyvavio {
  /// <summary>
  /// The goal of this class is to get rid of the "megascene" paradigm and
  /// make reliance on certain objects explicit rather than implicit.
  /// </summary>
  public class SceneContext : MonoBehaviour {

    public PreResultsProfileValues prevProfData;

    public Lobby Lobby { get; private set; }

    public SceneDirector SceneDirector { get; private set; }

    public OnboardingDirector OnboardingDirector { get; private set; }

    public NewGuyDev NewGuyDev { get; set; }

    /// <summary>
    /// The Lobby is created in Awake so other components can use it in their Start. The scene and
    /// onboarding directors are only filled in this object's Start and are null before then.
    /// </summary>
    void Awake() {
      LoadServices();
      LoadModels();
    }

    void Start() {
      LoadBehaviours();
    }

    void Update() {
    }

    private void LoadModels() {
      Lobby = new Lobby();
    }

    private void LoadServices() {
    }

    private void LoadBehaviours() {
      SceneDirector = global::SceneDirector.Instance;
      OnboardingDirector = SceneDirector.OnboardingDirector;
    }
  }
}
