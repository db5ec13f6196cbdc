/*
 * Shows the local profile's avatar three ways at once: full body, torso and head. Start calls
 * LoadAvatarData, which reads the avatar record from the profile service and passes that same
 * record, each time with a different rig type, to the three serialized paper-doll controllers.
 */
using Cyvavio.Core.UI;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using static Cyvavio.ApplicationServices;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using Cyvavio;

public class AvatarBuilderDevView : ViewController {

  [SerializeField]
  private AvatarPaperDollController _FullBodyAvatar;
  [SerializeField]
  private AvatarPaperDollController _TorsoAvatar;
  [SerializeField]
  private AvatarPaperDollController _HeadAvatar;

  [SerializeField]
  private AvatarPaperDoll _currentAvatar;

  private void Start() {
    LoadAvatarData();
  }

  public void LoadAvatarData() {
    // Each controller only reads this record to pick its sprite; none of them keeps it.
    _currentAvatar = ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();
    _FullBodyAvatar.ConfigureAvatar(_currentAvatar , AvatarPaperDollController.AvatarRigType.FullBody);
    _TorsoAvatar.ConfigureAvatar(_currentAvatar , AvatarPaperDollController.AvatarRigType.Torso);
    _HeadAvatar.ConfigureAvatar(_currentAvatar , AvatarPaperDollController.AvatarRigType.Head);
  }

  private void SaveAvatarData() {
    ApplicationServices.ProfileService.SetAvatarPaperDoll(_currentAvatar);
  }



}
