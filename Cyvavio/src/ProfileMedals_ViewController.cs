/*
 * Fills the medals grid at load with one panel per medal type, in the order GetSortedMedalList
 * gives. Each panel's icon comes from "MedalImages/" plus the medal's image name. Medals found in
 * the profile's dictionary get an "x" count caption and the unlocked material; the rest get the
 * locked material at 0.45 opacity. Tapping a panel instantiates and presents a new detail view for
 * that medal.
 */
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;
using Cyvavio;

public class ProfileMedals_ViewController : ViewController {

  [SerializeField] private GameObject _GridContentPanel;
  [SerializeField] private GameObject _PanelPrefab;
  [SerializeField] private GameObject _DetailedViewPrefab;

  [SerializeField] private Material _UnlockedMaterial;
  [SerializeField] private Material _LockedMaterial;

  protected override void OnLoad() {
    base.OnLoad();
    Dictionary<ushort,  ushort> medals = ApplicationServices.ProfileService.GetLocalProfile().MedalsDictionary;
    foreach (MedalType medalType in MedalType.GetSortedMedalList()) {
      GameObject panel = Instantiate(_PanelPrefab);
      panel.transform.SetParent(_GridContentPanel.transform);

      // TryGetValue below writes into this variable, and on a miss it sets it to 0.
      ushort unlockedCount = 0; //will stay 0 if locked.
      MedalType mType = medalType; // copy self for closure below

      Transform icon = panel.transform.Find("IconImage");
      icon.GetComponent<OverdriveImage>().SetSpriteFromKey("MedalImages/" + medalType.Image);
      panel.GetComponent<Cyvavio.UI.OverdriveButton>().onClick.AddListener(() => {
        OpenDetailedView("MedalImages/" + mType.Image, mType, unlockedCount);
      });

      // Medal ids are cast to ushort to match the dictionary's keys; a medal held 3 times shows
      // "x3".
      if (medals.TryGetValue((ushort)medalType.MedalId, out unlockedCount)) {
        panel.transform.Find("CaptionText").GetComponent<Text>().text = "x" + unlockedCount;
        icon.GetComponent<Image>().material = _UnlockedMaterial;
      }
      else {
        icon.GetComponent<Image>().material = _LockedMaterial;
        // Image.material returns the assigned material itself, so this sets the opacity on the one
        // locked material shared by every locked icon.
        icon.GetComponent<Image>().material.SetFloat("_Opacity", 0.45f);
      }
    }
  }

  private void OpenDetailedView(string medalSpriteKey, MedalType medalType, ushort count) {
    GameObject detailedMedalView = Instantiate(_DetailedViewPrefab);
    ProfileMedalDetailView detailedView = detailedMedalView.GetComponent<ProfileMedalDetailView>();
    detailedView.SetMedalImage(medalSpriteKey);
    detailedView.SetMedalTitle(Localization.Get(medalType.Name).ToUpper());
    detailedView.SetMedalDesc(Localization.Get(medalType.Description));
    detailedView.SetXPCount(medalType.Reward.ToString());
    PresentModalViewController(detailedView);
  }
}
