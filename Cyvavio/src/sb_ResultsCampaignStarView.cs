/*
 * Shows which campaign stars were earned in the game just finished, and hides its container
 * outside campaign games. Before the transition in, all three icons are reset to the unearned
 * sprite, then each completed index switches its icon to the earned sprite.
 */
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;

public class sb_ResultsCampaignStarView : View
{
    [SerializeField]
    private OverdriveImage _StarIcon1;

    [SerializeField]
    private OverdriveImage _StarIcon2;

    [SerializeField]
    private OverdriveImage _StarIcon3;

    [SerializeField]
    private GameObject _Container;

    protected override void WillTransitionIn()
    {
        if (ApplicationServices.CampaignService.IsCampaignGame)
        {
            _Container.SetActive(true);

            // Each index must be 0, 1 or 2 to address one of the three icons below. An empty array
            // leaves all three unearned.
            int[] completedStarsIndicies = ApplicationServices.CampaignService.StarIndicesCompletedThisGame;
            OverdriveImage[] starObjects = new OverdriveImage[] { _StarIcon1, _StarIcon2, _StarIcon3 };
            for (int i = 0; i < starObjects.Length; i++)
            {
                // Resetting every icon first keeps earned sprites from an earlier showing from
                // carrying over.
                starObjects[i].SetSpriteFromKey("Icons/ui_icon_star_unearned_small");
            }
            for (int i = 0; i < completedStarsIndicies.Length; i++)
            {
                starObjects[completedStarsIndicies[i]].SetSpriteFromKey("Icons/ui_icon_star_earned_small");
            }
        }
        else
        {
            _Container.SetActive(false);
        }
    }

}
