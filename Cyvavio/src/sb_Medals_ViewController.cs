/*
 * Builds the medal grid each time the view transitions in. For every medal in sorted order it
 * instantiates a panel under the grid content and sets its icon. The panel is then styled as
 * unlocked, with an "x" count, or as locked and faded, depending on whether the local profile's
 * medal dictionary holds that medal's id. Clicking a panel presents the medal detail modal and
 * fills it with the medal's image, localized name and description, and reward.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.Utilities;

public class sb_Medals_ViewController : ViewController
{
    [SerializeField]
    private GameObject _GridContentPanel;

    [SerializeField]
    private GameObject _PanelPrefab;

    [SerializeField]
    private GameObject _DetailedViewPrefab;

    [SerializeField]
    private Material _UnlockedMaterial;

    [SerializeField]
    private Material _LockedMaterial;

    protected override void WillTransitionIn()
    {
        // Generate medal panels
        var medalsDict = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().MedalsDictionary;
        foreach (MedalType medalType in MedalType.GetSortedMedalList())
        {
            var panel = (GameObject)Instantiate(_PanelPrefab);
            panel.transform.SetParent(_GridContentPanel.transform);

            ushort unlockedCount = (ushort)0;
            ushort medalID = (ushort)medalType.MedalId;
            // Copied inside the loop body so each panel's click handler captures its own medal.
            MedalType mType = medalType;

            Transform iconTransform = panel.transform.Find("IconImage");

            iconTransform.GetComponent<OverdriveImage>().SetSpriteFromKey("MedalImages/" + medalType.Image);
            panel.GetComponent<OverdriveButton>().onClick.AddListener(
                () => OpenDetailedView(
                    "MedalImages/" + mType.Image,
                    mType,
                    unlockedCount));

            // If we've got it, set its permanent material color
            if (medalsDict.TryGetValue(medalID, out unlockedCount))
            {
                panel.transform.Find("CaptionText").GetComponent<Text>().text = ("x" + unlockedCount);
                iconTransform.GetComponent<Image>().material = _UnlockedMaterial;
            }
            else
            {
                iconTransform.GetComponent<Image>().material = _LockedMaterial;
                // Sets the opacity on the material just assigned; a UI Image hands back that same
                // shared asset, so every locked icon uses 0.45.
                iconTransform.GetComponent<Image>().material.SetFloat("_Opacity", 0.45f);
            }
        }
    }


    // sb_Medals_ViewController unique methods

    private void OpenDetailedView(string medalSpriteKey, MedalType medalType, ushort count)
    {
        // The as cast gives null if the presented modal is not a sb_MedalsDetail_Modal, and the
        // setter calls below would then throw.
        var medalsDetailViewController = this.NavigationController.PresentModal("medals_detail") as sb_MedalsDetail_Modal;

        medalsDetailViewController.SetMedalImage(medalSpriteKey);
        medalsDetailViewController.SetMedalTitle(Localization.Get(medalType.Name).ToUpper());
        medalsDetailViewController.SetMedalDesc(Localization.Get(medalType.Description));
        medalsDetailViewController.SetXPCount(medalType.Reward.ToString());
    }
}
