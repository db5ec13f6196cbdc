/*
 * Test screen for tips. It fills one dropdown with game modes and two with open-play and mission
 * tip prefab names. Each button first clears the container. It then either instantiates the chosen
 * tip prefab stretched over the container, or samples weighted tips 99 times for the chosen mode
 * and lists the counts.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;

public class sb_TipsTestHarness_ViewController : ViewController {
  [SerializeField]
  private RectTransform _TipContainer;

  [SerializeField]
  private OverdriveText _WeightedTipText;

  [SerializeField]
  private Dropdown _OpenplayDropDown;
  [SerializeField]
  private OverdriveButton _OpenplayTipButton;
  [SerializeField]
  private Dropdown _MissionDropDown;
  [SerializeField]
  private OverdriveButton _MissionTipButton;
  [SerializeField]
  private Dropdown _GameModeDropDown;
  [SerializeField]
  private OverdriveButton _WeightedTipButton;
  [SerializeField]
  private OverdriveButton _ResetViewButton;

  public Button CloseButton;

  private GameModeDataSource _GameModeDataSource;
  /// <summary>
  /// Keyed by mode name, the same text shown in the dropdown, so the selected option maps back to
  /// its GameType. Dictionary.Add throws on a duplicate name.
  /// </summary>
  private Dictionary<string, GameType> _GameModeDict;
  /// <summary>
  /// Counts per tip name for one weighted sampling run.
  /// </summary>
  private Dictionary<string, uint> _WeightedTipCountDict;

  protected override void WillTransitionIn() {
    base.WillTransitionIn();

    // Init containers
    _GameModeDict = new Dictionary<string, GameType>();
    _WeightedTipCountDict = new Dictionary<string, uint>();

    // Get the list of all modes
    _GameModeDataSource = new GameModeDataSource();
    _GameModeDataSource.LoadData();

    // Set the game modes based on JSON data
    List<string> gameModeList = new List<string>();
    foreach (GameType gameType in _GameModeDataSource.GameModes) {
      gameModeList.Add(gameType.Name);
      _GameModeDict.Add(gameType.Name, gameType);
    }
    _GameModeDropDown.AddOptions(gameModeList);

    _WeightedTipButton.onClick.AddListener(() => ShowWeightedTipInfo());

    // Set open play tips
    List<string> openPlayTipList = new List<string>();
    foreach (GameTip tip in GameTipsJSONData.CurrentData.GameTipsList) {
      openPlayTipList.Add(tip.PrefabName);
    }
    _OpenplayDropDown.AddOptions(openPlayTipList);
    _OpenplayTipButton.onClick.AddListener(() => ShowSelectedOpenPlayTip());

    // Set mission tips
    List<string> missionTipList = new List<string>();
    foreach (GameTip tip in GameTipsJSONData.CurrentData.MissionTipList) {
      missionTipList.Add(tip.PrefabName);
    }
    _MissionDropDown.AddOptions(missionTipList);
    _MissionTipButton.onClick.AddListener(() => ShowSelectedMissionTip());

    _ResetViewButton.onClick.AddListener(ResetView);

    ResetView();
  }

  private void ShowSelectedOpenPlayTip() {
    ResetView();
    // The tip is found by matching its prefab name against the selected option's text, so the
    // first tip with that name wins.
    GameTip selectedTip = GameTipsJSONData.CurrentData.GameTipsList.FirstOrDefault(t => t.PrefabName == _OpenplayDropDown.options[_OpenplayDropDown.value].text);
    InstantiateTip(selectedTip);
  }

  private void ShowSelectedMissionTip() {
    ResetView();
    GameTip selectedTip = GameTipsJSONData.CurrentData.MissionTipList.FirstOrDefault(t => t.PrefabName == _MissionDropDown.options[_MissionDropDown.value].text);
    InstantiateTip(selectedTip);
  }

  private void ShowWeightedTipInfo() {
    // Resetting first clears the counts, so the listed numbers always sum to 99, for example "A:
    // 60" and "B: 39".
    ResetView();

    GameTip currentTip;
    string tipFormatString = "Weighted Tip Data";
    _WeightedTipText.gameObject.SetActive(true);

    for (int i = 0; i < 99; i++) {
      currentTip = GameTipsJSONData.CurrentData.GetWeightedTipForGameMode(_GameModeDict[_GameModeDropDown.options[_GameModeDropDown.value].text]);

      if (_WeightedTipCountDict.Keys.Contains(currentTip.Name)) {
        _WeightedTipCountDict[currentTip.Name]++;
      }
      else {
        _WeightedTipCountDict.Add(currentTip.Name, 1);
      }
    }

    foreach (string key in _WeightedTipCountDict.Keys) {
      tipFormatString += ("\n" + key + ": " + _WeightedTipCountDict[key]);
    }

    _WeightedTipText.text = tipFormatString;
  }

  private void InstantiateTip(GameTip selectedTip) {
    // Loads the prefab from the uiprefabs folder using the tip's prefab name.
    GameObject resource = ResourceCache.sInstance.LoadAsset<GameObject>("uiprefabs/" + selectedTip.PrefabName);
    GameObject tipObj = GameObject.Instantiate(resource);
    tipObj.transform.SetParent(_TipContainer);
    // SetParent keeps world scale by default, so local scale is reset here. Anchors from 0 to 1
    // with zero offsets then stretch the tip to fill the container.
    tipObj.transform.localScale = Vector3.one;
    RectTransform rT = tipObj.GetComponent<RectTransform>();
    rT.anchorMin = Vector2.zero;
    rT.anchorMax = Vector2.one;
    rT.offsetMin = Vector2.zero;
    rT.offsetMax = Vector2.zero;
  }

  /// <summary>
  /// Clears the counts and destroys every child, last index first.
  /// </summary>
  private void ResetView() {
    _WeightedTipText.gameObject.SetActive(false);
    _WeightedTipCountDict.Clear();

    if (_TipContainer.childCount > 0) {
      int TransformChildCount = _TipContainer.childCount;
      for (int i = TransformChildCount - 1; i >= 0; i--) {
        Destroy(_TipContainer.GetChild(i).gameObject);
      }
      // Destroy takes effect only at the end of the frame, so the children are also detached at
      // once. The container is then empty before a new tip is added in the same call.
      _TipContainer.DetachChildren();
    }
  }

}
