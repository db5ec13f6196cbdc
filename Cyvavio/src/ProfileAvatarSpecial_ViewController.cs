/*
 * At load, sets the daily specials screen's title and shows the local profile's coin total after a
 * dollar sign, read once and not refreshed afterwards.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio;


public class ProfileAvatarSpecial_ViewController : ViewController {
  [SerializeField] private Text _PointsText;
  
  protected override void OnLoad() {
    base.OnLoad();
    Title = "DAILY SPECIALS";
    _PointsText.text = "$" + ApplicationServices.ProfileService.GetLocalProfile().Coins;
  }
}
