/*
 * Fills a list cell from the local profile: the paper doll gets the profile's avatar data in the
 * full-body rig, and the labels get the star count and the profile name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class ChampionSlotCell : ListViewCell {
  [SerializeField]
  private AvatarPaperDollController _PaperDoll;
  [SerializeField]
  private Text _StarLabel;
  [SerializeField]
  private Text _NameLabel;

  public void Initialize() {
    ProfileData localProfile = ApplicationServices.ProfileService.GetLocalProfile();

    _PaperDoll.ConfigureAvatar(localProfile.GetAvatarPaperDollData(), AvatarPaperDollController.AvatarRigType.FullBody);

    // Earned stars over the maximum, so 7 earned out of 30 shows as "7/30".
    _StarLabel.text = string.Format("{0}/{1}", localProfile.GetStarCount(), localProfile.GetMaxStarCount());
    _NameLabel.text = localProfile.GetName();
  }
}
