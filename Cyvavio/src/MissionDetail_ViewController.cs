/*
 * Fills a mission detail screen for the current mission's commander and handles its buttons.
 * OnLoad wires the listeners once: the challenge button pushes the next view, four dev-only
 * buttons set the commander's star count through a console function, and three tabs switch which
 * star description is shown. WillTransitionIn reads MissionData.CurrentMission into _mission and
 * _commander, which every later handler reads, then opens the tab matching the profile's stored
 * stars. DidTransitionIn may first start a mode explanation scene and only posts the commander's
 * highlighted emotion when no scene starts or after the scene ends; the back button posts the
 * deselected emotion.
 */
using Cyvavio;
using System;
using Cyvavio.UI;
using Cyvavio.Models;
using System.Linq;
using static Cyvavio.ApplicationServices;
using System.Collections.Generic;
using Cyvavio.Bridge;
using UnityEngine;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class MissionDetail_ViewController : ViewController 
{
  /// <summary>
  /// Set from MissionData.CurrentMission on each WillTransitionIn and read by the star text, star
  /// setting and emotion handlers, so it is null until the first transition in.
  /// </summary>
  MissionData _mission;

  CommanderType _commander;

  [SerializeField] UnityEngine.UI.Text _GameTypeText;
  [SerializeField] OverdriveImage _PreferredVehicleImage;
  [SerializeField] UnityEngine.UI.Text _GameTypeAndGoalText;
  [SerializeField] UnityEngine.UI.Text _CommanderDescription;
  [SerializeField] UnityEngine.UI.Text _CommanderName;
  [SerializeField] OverdriveImage _CommanderImage;
  [SerializeField] OverdriveButton _ChallengeButton;
  [SerializeField] UnityEngine.UI.Button _0StarButton;
  [SerializeField] UnityEngine.UI.Button _1StarButton;
  [SerializeField] UnityEngine.UI.Button _2StarButton;
  [SerializeField] UnityEngine.UI.Button _3StarButton;
  [SerializeField] UnityEngine.UI.Button StarTab1;
  [SerializeField] UnityEngine.UI.Button StarTab2;
  [SerializeField] UnityEngine.UI.Button StarTab3;
  [SerializeField] UnityEngine.UI.Text StarText;
  [SerializeField] OverdriveImage StarLineImage;
  [SerializeField] List<OverdriveImage> StarTabOutlines;
  [SerializeField] List<OverdriveImage> StarImages;

  [SerializeField] UnityEngine.UI.Text _ChallengeText;
	
  /// <summary>
  /// Built in OnLoad in tab order; index i matches StarTabOutlines[i] and _commander.Stars[i], so
  /// SetStarTab, FocusStar and GetStarText all share one index.
  /// </summary>
  private UnityEngine.UI.Button[] StarTabButtons;

  #region ViewController

  protected override void OnLoad()
  {
    base.OnLoad();

    // The challenge button only performs the "Push" segue through ViewPush.
    _ChallengeButton.onClick.AddListener(()=>
      {
        ViewPush();
      });

    // The debug star buttons are active only when dev features are enabled; their listeners are
    // added regardless, but inactive buttons can't be clicked.
    _0StarButton.gameObject.SetActive(DriveEngineContext.sInstance.AreDevFeaturesEnabled());
    _1StarButton.gameObject.SetActive(DriveEngineContext.sInstance.AreDevFeaturesEnabled());
    _2StarButton.gameObject.SetActive(DriveEngineContext.sInstance.AreDevFeaturesEnabled());
    _3StarButton.gameObject.SetActive(DriveEngineContext.sInstance.AreDevFeaturesEnabled());
    _0StarButton.onClick.AddListener(() => SetCommanderStars(0));
    _1StarButton.onClick.AddListener(() => SetCommanderStars(1));
    _2StarButton.onClick.AddListener(() => SetCommanderStars(2));
    _3StarButton.onClick.AddListener(() => SetCommanderStars(3));

    StarTabButtons = new UnityEngine.UI.Button[] {StarTab1, StarTab2, StarTab3};
    StarTabButtons[0].onClick.AddListener(() => SetStarTab(0));
    StarTabButtons[1].onClick.AddListener(() => SetStarTab(1));
    StarTabButtons[2].onClick.AddListener(() => SetStarTab(2));
  }

  protected override void WillTransitionIn()
  {
    base.WillTransitionIn();

    _mission = MissionData.CurrentMission;
    _commander = _mission.Commander;

    _GameTypeText.text = Localization.Get(_mission.GameType.Name).ToUpper();
		_GameTypeAndGoalText.text = TextHelper.GameGoalString (_mission.GameType, _mission.GamePoints, true).ToUpper();
    _CommanderName.text = _commander.Name.ToUpper();

    // The stored star type for this commander, looked up by its id narrowed to ushort, serves both
    // as the count of earned star icons and as the tab to open.
    var numStars = ApplicationServices.ProfileService.GetLocalProfile().CommanderStarsDict[(ushort)_commander.CommanderId].StarType;
    InitStarTabs((int)numStars);

    _PreferredVehicleImage.SetSpriteFromKey(MetaGameServices.GetVehicleImageResourceKey(_commander.PreferenceVehicleId, VehicleImageType.Left, VehicleImageSize.Small), null);
    DAS.Info("MissionDetail_ViewController.PreferredTrack", _mission.PreferredTrackName );

    _CommanderImage.SetSpriteFromKey(_commander.FullBodyImageResourceKey, _commander.FullBodyPlaceholderResourceKey);

    _CommanderDescription.text = Localization.Get(_commander.Description);
  }

  protected override void DidTransitionIn()
  {
    base.DidTransitionIn();

    // Stays true only when neither explanation scene starts here; otherwise the highlight emotion
    // waits for SceneEnded instead of playing now.
    bool ModesExplained = true;
    // Each explanation plays once: its name is added to CutscenesDisplayed when it starts, and it
    // starts only when the current commander situation matches.
    if (!CampaignData.CutscenesDisplayed.Contains("modeExplain_TimeTrial"))
    {
      string Situation = SceneDirector.Instance.OverlayDirector.Situation_Commander_Current();

      if (Situation == "Rev")
      {
        SceneDirector.Instance.OverlayDirector.StartNewScene("modeExplain_TimeTrial");
        // The handler removes itself when it runs, so the emotion is posted once after this scene
        // ends.
        SceneDirector.Instance.OverlayDirector.SceneEnded += PlayCommanderHighlightedVO;
        CampaignData.CutscenesDisplayed.Add("modeExplain_TimeTrial");
        ModesExplained = false;
      }
    }

    if (!CampaignData.CutscenesDisplayed.Contains("modeExplain_KingOfTheHill"))
    {
      string Situation = SceneDirector.Instance.OverlayDirector.Situation_Commander_Current();

      if (Situation == "Sniper")
      {
        SceneDirector.Instance.OverlayDirector.StartNewScene("modeExplain_KingOfTheHill");      
        SceneDirector.Instance.OverlayDirector.SceneEnded += PlayCommanderHighlightedVO;
        CampaignData.CutscenesDisplayed.Add("modeExplain_KingOfTheHill");
        ModesExplained = false;
      }
    }

    if (ModesExplained)
    {
      PlayCommanderHighlightedVO();
    }
  }

  private void PlayCommanderHighlightedVO()
  {
    // Removing the handler first stops it from firing again on later scenes; when it was never
    // added, as on the direct call, the removal has no effect.
    SceneDirector.Instance.OverlayDirector.SceneEnded -= PlayCommanderHighlightedVO;

    if (_mission != null && _mission.Commander != null && _mission.Commander != null)
    {
      ushort CommanderId = (ushort)_mission.Commander.CommanderId;
      ApplicationServices.EmotionService.PostCommanderEmotionEvent(CommanderId, Cyvavio.DriveEngine.EmotionService.CommanderEmotionEvent.Highlighted, true);
    }
  }

  #endregion ViewController

  #region action handlers

  void SetCommanderStars(int stars)
  {
    // Passes the commander id and star count as one space-separated argument string, e.g.
    // commander id 7 and 2 stars gives "7 2".
    ConsoleVarMenu.CallConsoleFunction("ProfileStarOneCommander", "" + _commander.CommanderId + " " + stars);

    // When player selects a star, it means that they've finished the mission
    // If they change their mind later, the mission can remain finished (to keep force completed)
    if (stars > 0)
    { 
      ApplicationServices.ProfileService.GetLocalProfile().MissionData.UpdateCompletedMission(_mission.MissionId, CampaignData.CurrentCampaign);
    }

    // Pops this screen after any star choice, 0 included.
    PerformSegueWithIdentifier("Pop");
  }

  private void InitStarTabs(int numStars)
  {
    DAS.Info("MissionDetail_VC", "Initializing with " + numStars + " stars");
    for (int i = 0; i < StarImages.Count; i++)
    {
      // Icons below numStars get the earned sprite, e.g. numStars 2 marks icons 0 and 1 earned and
      // icon 2 unearned.
      StarImages[i].SetSpriteFromKey("Icons/ui_icon_star_" + (i < numStars ? "earned" : "unearned"),null);
    }
    // Clamps the tab index to the last star: with 3 star images, 3 earned stars opens tab 2, while
    // 0 stars opens tab 0.
    int num = numStars;
    if (num >= StarImages.Count)
    {
      num = StarImages.Count - 1;
    }
    SetStarTab(num);
  }

  void SetStarTab(int num)
  {
    // Clears every outline before focusing one, so exactly one tab stays outlined.
    for (int i = 0; i < StarTabButtons.Length; i++)
    {
      BlurStar(i);
    }
    FocusStar(num);
  }

  void FocusStar(int num)
  {
    var outline = StarTabOutlines[num];
    outline.enabled = true;
    // Line sprite keys are 1-based, so tab 0 loads the sprite ending in star1.
    StarLineImage.SetSpriteFromKey("Icons/ui-mission-select-line-star" + (num + 1),null);
    StarText.text = GetStarText(num);
  }

  void BlurStar(int num)
  {
    var outline = StarTabOutlines[num];
    outline.enabled = false;
  }

  string GetStarText(int index)
  {
    // The star's description doubles as the localization key; the key decides which format
    // arguments fill the localized text, and any other key is localized with no arguments.
    string text = _commander.Stars[index].description;
    string output = string.Empty;
    switch (text)
    {
      case "star_desc_wingame":
        output = string.Format(Localization.Get(text), _commander.Name, TextHelper.GameGoalString(_mission.GameType, _mission.GamePoints, true));
        break;
      case "star_desc_prefcar":
          string vehicleDisplayName = Vehicle.GetVehicleStringKey(_commander.PreferenceVehicleId);
          output = string.Format(Localization.Get(text), _commander.Name, vehicleDisplayName);
        break;
      case "star_desc_no_deaths":
        output = string.Format(Localization.Get(text), _commander.Name);
        break;
      default:
        output = Localization.Get(text);
        break;
    }
    return output;
  }

  void ViewPop()
  {
    // Runs from the back button after the base handler, posting the deselected emotion for the
    // mission's commander.
    ushort commanderId = (ushort)_mission.Commander.CommanderId;
    ApplicationServices.EmotionService.PostCommanderEmotionEvent(commanderId, Cyvavio.DriveEngine.EmotionService.CommanderEmotionEvent.Deselected);
  }

  void ViewPush()
  {
    PerformSegueWithIdentifier("Push");
  }

  void ViewPushTarget()
  {

  }

  public override void NavigationControllerBackPressed(NavigationController navigationController)
  {
    base.NavigationControllerBackPressed(navigationController);

    ViewPop();
  }

  #endregion

}
