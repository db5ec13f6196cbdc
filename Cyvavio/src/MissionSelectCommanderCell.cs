/*
 * Shows one commander icon in mission select, driven by three bit flags in _State: Available,
 * Selected and Defeated. Each property setter updates its flag and then restyles the cell, and the
 * setters call one another to keep the flags consistent. Selecting or defeating a cell makes it
 * available. Making it unavailable clears both Defeated and Selected. SetState writes the flags
 * directly and applies no visuals.
 */
using Cyvavio;
using Cyvavio.UI;
using UnityEngine;

public class MissionSelectCommanderCell : BaseBehaviour {
  public OverdriveButton MissionButton;
  public OverdriveImage CommanderAvatar;
  public GameObject Lock;
  public GameObject Disabled;
  public OverdriveImage BackgroundTexture;
  public OverdriveImage RingTexture;
  public OverdriveImage SelectedAccent;

  public Color SelectedTintColor;
  public Color BackgroundTintColor;

  public GameObject CommanderStars;
  public string CommanderName;

  [SerializeField]
  private Material _Desaturate;

  [SerializeField]
  private OverdriveImage _Star1;
  [SerializeField]
  private OverdriveImage _Star2;
  [SerializeField]
  private OverdriveImage _Star3;

  public ChapterData Chapter;
  public MissionData Mission;

  /// <summary>
  /// A new cell reads as available but neither selected nor defeated, before any visuals have been
  /// applied.
  /// </summary>
  private MissionSelectCommanderState _State = MissionSelectCommanderState.Available;

  #region Constants
  private const string STAR_UNEARNED_KEY = "Icons/ui_icon_star_unearned_small";
  private const string STAR_EARNED_KEY = "Icons/ui_icon_star_earned_small";
  #endregion

  #region Internal State Management
  /// <summary>
  /// Clears the given bits and then sets them again only when value is true. For example, with
  /// Available|Selected, _SetFlag(Selected, false) leaves just Available.
  /// </summary>
  private void _SetFlag(MissionSelectCommanderState state, bool value) {
    _State &= ~state;
    _State |= (value) ? state : 0;
  }

  /// <summary>
  /// True if any bit of state is set, so a combined mask counts as set when only one of its bits
  /// is.
  /// </summary>
  private bool _GetFlag(MissionSelectCommanderState state) {
    return (_State & state) != 0;
  }
  #endregion

  #region Public Methods
  /// <summary>
  /// Counts 0 to 2 fill earned stars from the first slot onward. The default branch, which 3 and
  /// above reach, shows all three earned.
  /// </summary>
  public void SetStars(int count) {
    switch (count) {
    case 0:
        _Star1.SetSpriteFromKey(STAR_UNEARNED_KEY);
        _Star2.SetSpriteFromKey(STAR_UNEARNED_KEY);
        _Star3.SetSpriteFromKey(STAR_UNEARNED_KEY);
        break;
    case 1:
        _Star1.SetSpriteFromKey(STAR_EARNED_KEY);
        _Star2.SetSpriteFromKey(STAR_UNEARNED_KEY);
        _Star3.SetSpriteFromKey(STAR_UNEARNED_KEY);
        break;
    case 2:
        _Star1.SetSpriteFromKey(STAR_EARNED_KEY);
        _Star2.SetSpriteFromKey(STAR_EARNED_KEY);
        _Star3.SetSpriteFromKey(STAR_UNEARNED_KEY);
        break;
    default:
        _Star1.SetSpriteFromKey(STAR_EARNED_KEY);
        _Star2.SetSpriteFromKey(STAR_EARNED_KEY);
        _Star3.SetSpriteFromKey(STAR_EARNED_KEY);
        break;
    }   
  }

  public bool IsSelected {
    get {
      return _GetFlag(MissionSelectCommanderState.Selected);
    }
    set {
      _SetFlag(MissionSelectCommanderState.Selected, value);
      SelectedAccent.gameObject.SetActive(value);
      
      // Selecting forces IsAvailable true, which unlocks the cell and clears the desaturation. It
      // also scales the cell to 1.2 and hides the stars.
      if (value) {
        BackgroundTexture.color = SelectedTintColor;
        RingTexture.color = SelectedTintColor;
        IsAvailable = value;
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        CommanderStars.SetActive(false);
      } else {
        SetDefaultBackground();
        RingTexture.color = Color.white;
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f); 
        // The stars come back only if the cell is still available. When the IsAvailable setter
        // clears selection, its flag is already false, so the stars stay hidden.
        CommanderStars.SetActive(true && IsAvailable);
      }
    }
  }

  public bool IsAvailable {
    get {
      return _GetFlag(MissionSelectCommanderState.Available);
    }
    set {
      _SetFlag(MissionSelectCommanderState.Available, value);
      
      if (value) {
        Disabled.SetActive(!value);
        Lock.SetActive(!value);
        MissionButton.interactable = value;
        CommanderAvatar.material = null;
      } else {
        Disabled.SetActive(!value);
        Lock.SetActive(!value);
        MissionButton.interactable = value;
        IsDefeated = value;
        IsSelected = value;
        CommanderAvatar.material = _Desaturate;
        CommanderAvatar.material.SetFloat("_Opacity", 1.0f);
      }
    }
  }

  public bool IsDefeated {
    get {
      return _GetFlag(MissionSelectCommanderState.Defeated);
    }
    set {
      _SetFlag(MissionSelectCommanderState.Defeated, value);
      // Only setting the flag to true cascades to availability, and clearing it leaves Available
      // alone. In both cases the background is retinted: BackgroundTintColor when defeated, white
      // otherwise.
      if (value) {
        IsAvailable = value;
      }

      SetDefaultBackground();
    }
  }

  /// <summary>
  /// Overwrites every flag at once, and the cell keeps its old look until one of the property
  /// setters runs.
  /// </summary>
  public void SetState(MissionSelectCommanderState state) {
    _State = state;
  }

  #endregion

  #region Private Methods
  private void SetDefaultBackground() {
    BackgroundTexture.color = (IsDefeated) ? BackgroundTintColor : Color.white;
  }

  #endregion
}
