/*
 * Steps through the lines of a mission's cutscene in a popup. SetMission shows the first line and
 * transitions in. Each Next press plays a click sound and advances one line until the lines run
 * out, then transitions out.
 */
using UnityEngine;
using Cyvavio.UI;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class MissionStoryPopup_ViewController : Cyvavio.Core.UI.Navigation.ViewController {


  [SerializeField]
  private Button _NextButton;
  [SerializeField]
  private Text _SpeechLabel;
  [SerializeField]
  private OverdriveImage _SpeakerImage;
  [SerializeField]
  private Image _ScanLinesImage;

  MissionData _CurrentMission;
  private int _curLine;

  protected override void OnLoad()
  {
    base.OnLoad();

    _NextButton.onClick.AddListener(() =>
    { 
      Cyvavio.Audio.GameAudioClient.PostUIEvent(Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Selectsmall);
      ++_curLine;
      CutsceneData_Prototype thisCutscene = CutsceneData_Prototype.CutsceneWithId(_CurrentMission.cutsceneId);
      // A missing cutscene or an index past the last line ends the popup. With three lines, the
      // third press gives index 3 and transitions out.
      if (thisCutscene == null || _curLine >= thisCutscene.lines.Count)
      {
        TransitionOut();
      } 
      else 
      {
        DisplayLine(_curLine);
      }
    });
  }

  public void SetMission( MissionData mission )
  {
    _CurrentMission = mission;
    _curLine = 0;
    DisplayLine(_curLine);
    TransitionIn();
  }

  void DisplayLine(int lineIdx)//Meaning to step through cutscene lines with _NextButton.onClick
  {
    if (_CurrentMission == null) { return; };

    // The cutscene is looked up again on each call, and nothing is shown when the id matches no
    // cutscene.
    CutsceneData_Prototype thisCutscene = CutsceneData_Prototype.CutsceneWithId(_CurrentMission.cutsceneId);
  
    if(thisCutscene != null)
    {
      CutsceneLine currentLine = thisCutscene.lines[lineIdx];
      _SpeechLabel.text = Localization.Get(currentLine.text);

      // The speaker portrait comes from the commander type of the line's left speaker, passing
      // both its large torso key and its placeholder key.
      _SpeakerImage.SetSpriteFromKey(CommanderType.GetCommanderTypeFromCommanderString(currentLine.leftSpeakerId).TorsoLargeImageResourceKey,
        CommanderType.GetCommanderTypeFromCommanderString(currentLine.leftSpeakerId).TorsoLargePlaceholderResourceKey);
    }
  }

  //  Now that the transitionOut has completed, we dismiss this viewcontroller and actually destroy the gameObject
   private void TransitionOutComplete() {
    DismissViewController();
    Destroy(this.gameObject);
  }

  private void ViewWasPushed() {
  }
 
  private void ViewPop() {
  }

  private void ViewPush() {
    PerformSegueWithIdentifier("Pop");
  }
  private void ViewPushTarget() {
  }

  public void AdvanceToNextScreen() {
  }

}//end MissionStoryPopup_ViewController class
