/*
 * Practice-mode gamepad screen. It puts the attack and support actions into the two bays and
 * mounts a practice score module loaded from the resource cache, stretched to fill the score
 * container. The score and rank updates are empty overrides that skip the base versions. The
 * module is never stored in _CurrentScoreDisplay, so nothing here refreshes it.
 */
using System;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;

public class sb_PracticeGamepadView : sb_BaseGamepad_View
{
    #region View Setup

    protected override void SetupUI()
    {
        base.SetupUI();
        _TopBay.AddAction(AttackBayAction);
        _BottomBay.AddAction(SupportBayAction);
    }

    protected override void SetupScoreDisplay()
    {
        base.SetupScoreDisplay();

        GameObject practiceScore = UnityEngine.Object.Instantiate(ResourceCache.sInstance.LoadAsset<GameObject>("UIPrefabs/PracticeScoreModule", false));
        if (practiceScore != null)
        {
            RectTransform rect = practiceScore.GetComponent<RectTransform>();
            // worldPositionStays false, full-span anchors and a zero sizeDelta make the module
            // fill the container.
            practiceScore.transform.SetParent(_ScoreDisplayContainer.transform,false);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
        }
    }
    #endregion

    #region Score Update

    protected override void UpdateScores() {
        // do nothing! Practice has no score
    }

    protected override void UpdateRank() {
        // do nothing! Practice has no score
    }

    #endregion
}
