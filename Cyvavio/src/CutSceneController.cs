/*
 * Queues onboarding overlay scenes for the profile's next mission and re-enables waiting buttons
 * when they are done. StartCutScenes stores the mission set, profile and buttons that the other
 * methods read. It may then start ShowCutscene, and it always runs PreStoryPopUp. ShowCutscene
 * queues the commander unlock scene and hooks PostStoryPopup to SceneEnded; PostStoryPopup queues
 * the follow-up scene and activates the buttons. CampaignData.CutscenesDisplayed records what was
 * queued so that scenes are not queued twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvavio;
using static Cyvavio.ApplicationServices;
using Cyvavio.DriveEngine.EmotionService;
using Cyvavio.UI;
using UnityEngine;

public class CutSceneController : BaseBehaviour
{
  #region Definitions

    private ProfileData _LocalProfile;

    private const float POPUP_DELAY = 1f;

    public delegate void CutSceneEvent();

    /// <summary>
    /// Holds the caller's set by reference once StartCutScenes runs; scenes are queued only for
    /// missions in it.
    /// </summary>
    private HashSet<string> _MissionIds = new HashSet<string>();
    /// <summary>
    /// Null means there are no buttons to activate.
    /// </summary>
    private List<OverdriveButton> _ButtonsToActivate;

    #endregion

    /// <summary>
    /// Raised by PreStoryPopUp when it queues no popup.
    /// </summary>
    public CutSceneEvent OnNoDialog;

    #region Cut Scene Start Logic

    public void StartCutScenes( HashSet<string> missions, List<OverdriveButton> buttonsToActivate = null )
    {
      _ButtonsToActivate = buttonsToActivate;

      SceneDirector.Instance.OverlayDirector.KillCurrentScene();
      _MissionIds = missions;
      _LocalProfile = ApplicationServices.ProfileService.GetLocalProfile();

      if( _LocalProfile.MissionData.NextMissionId != null )
      {
        // A cutscene already shown is not replayed, and the buttons unlock at once instead. With a
        // null NextMissionId neither branch runs.
        if( !CampaignData.CutscenesDisplayed.Contains( _LocalProfile.MissionData.NextMissionId ) )
        {
          DAS.Info( "MissionSelect.Overlay", _LocalProfile.MissionData.NextMissionId );
          // Unity runs the coroutine up to its first yield right away. Its scene is therefore
          // queued POPUP_DELAY seconds later, behind anything PreStoryPopUp queues below.
          StartCoroutine( ShowCutscene() );
        }
        else
        {
          DAS.Debug( "MissionSelect.Overlay.Suppressed", _LocalProfile.MissionData.NextMissionId );
          ActivateCachedButtons();
        }
      }

      PreStoryPopUp();
    }

    private IEnumerator ShowCutscene()
    {
      if( _LocalProfile.MissionData.NextMissionId != null && _MissionIds.Contains( _LocalProfile.MissionData.NextMissionId ) )
      {
        yield return new WaitForSeconds( POPUP_DELAY );

        string sceneName = SceneDirector.Instance.OverlayDirector.NextCommanderUnlockScene();

        DAS.Info( "MissionSelect.ShowCutscene", "Showing Cutscene " + sceneName );

        // Recorded before queuing, so later StartCutScenes calls take the suppressed branch.
        CampaignData.CutscenesDisplayed.Add( _LocalProfile.MissionData.NextMissionId );
        SceneDirector.Instance.OverlayDirector.EnqueueNewScene( sceneName );

        // PostStoryPopup detaches itself when called, so it handles one scene end.
        SceneDirector.Instance.OverlayDirector.SceneEnded += PostStoryPopup;
      }
      else
      {
        ActivateCachedButtons();

        yield return null;
      }
    }

    protected override void UnregisterCallbacks()
    {
      base.UnregisterCallbacks();

      if( SceneDirector.HasInstance && SceneDirector.Instance.OverlayDirector != null )
      {
        SceneDirector.Instance.OverlayDirector.SceneEnded -= PostStoryPopup;
      }
    }

    #endregion

    #region PreStoryPopup and PostStoryPopup

    public void PreStoryPopUp()
    {
      // Indexes the first campaign mission, so the campaign must have at least one.
      bool isFirstMission = _LocalProfile.MissionData.NextMissionId == CampaignData.CurrentCampaign.GetAllMissions()[ 0 ].MissionId;
      bool hasLaunchedStoryPopup = false;

      // The mission set chooses a commander-specific popup, e.g. commander "Foo" gives
      // "onboardingScene_PreStoryPopup_Foo". Otherwise, for the first mission only, a fixed popup
      // is used. CutscenesDisplayed keeps each popup to one queuing.
      if( _MissionIds.Contains( SceneDirector.Instance.OverlayDirector.Situation_MissionId_Next() ) )
      {
        string commanderName = SceneDirector.Instance.OverlayDirector.Situation_Commander_Next();
        string sceneName = "onboardingScene_PreStoryPopup_" + commanderName;
        if( !CampaignData.CutscenesDisplayed.Contains( sceneName ) )
        {
          SceneDirector.Instance.OverlayDirector.EnqueueNewScene( sceneName );
          hasLaunchedStoryPopup = true;
          CampaignData.CutscenesDisplayed.Add( sceneName );
        }
      }
      else if( isFirstMission )
      {
        string sceneName = "onboardingScene_PostStoryPopup_CrashBot_2";
        if( !CampaignData.CutscenesDisplayed.Contains( sceneName ) )
        {
          SceneDirector.Instance.OverlayDirector.EnqueueNewScene( sceneName );
          hasLaunchedStoryPopup = true;
          CampaignData.CutscenesDisplayed.Add( sceneName );
        }
      }

      if( !hasLaunchedStoryPopup && OnNoDialog != null )
      {
        OnNoDialog();
      }
    }

    public void PostStoryPopup()
    {
      if( SceneDirector.Instance.OverlayDirector != null )
      {
        SceneDirector.Instance.OverlayDirector.SceneEnded -= PostStoryPopup;

        // Unlike PreStoryPopUp, this queues the scene on every call. A repeat viewing is made
        // skippable, and a first viewing is saved as seen.
        if( _LocalProfile.MissionData.NextMissionId != null && _MissionIds.Contains( _LocalProfile.MissionData.NextMissionId ) )
        {
          string commanderName = SceneDirector.Instance.OverlayDirector.Situation_Commander_Next();
          string sceneName = "onboardingScene_PostStoryPopup_" + commanderName;
          SceneDirector.Instance.OverlayDirector.EnqueueNewScene( sceneName );
          if( SceneDirector.Instance.OverlayDirector.SceneSeenBefore( sceneName ) )
          {
            SceneDirector.Instance.OverlayDirector.SetSkippable();
          }
          else
          {
            SceneDirector.Instance.OverlayDirector.SaveSeenScene( sceneName );
          }
        }
      }
      else
      {
        DAS.Warn( "PostStoryPopup.Error", "SceneDirector.Instance.OverlayDirector == null" );
      }

      // Runs even when the director is missing, so the buttons are not left disabled.
      ActivateCachedButtons();
    }

    public void StartCommanderFlavorVO(MissionData mission)
    {
      bool playVOImmediate = true;

      // Declared before assignment so the lambda can pass itself to PlayCommanderHighlightedVO,
      // which removes it from SceneEnded. Because playVOImmediate is always true, the VO plays at
      // once.
      Action voHandler = null;

      voHandler = () => 
      {
        PlayCommanderHighlightedVO( mission, voHandler );
      };

      if( playVOImmediate )
      {
        PlayCommanderHighlightedVO( mission, voHandler );
      }
    }

    public void StartCommanderFlavorExitVO(MissionData mission)
    {
      // The cast to ushort keeps only the low 16 bits of the commander id.
      ushort robotTargetId = (ushort)mission.Commander.CommanderId;
      ApplicationServices.EmotionService.PostCommanderEmotionEvent( robotTargetId, CommanderEmotionEvent.Deselected, false, null, null );
    }

    private void PlayCommanderHighlightedVO(MissionData mission, Action handler)
    {
      SceneDirector.Instance.OverlayDirector.SceneEnded -= handler;

      if( mission.Commander != null )
      {
        ushort robotTargetId = (ushort)mission.Commander.CommanderId;
        ApplicationServices.EmotionService.PostCommanderEmotionEvent( robotTargetId, Cyvavio.DriveEngine.EmotionService.CommanderEmotionEvent.Highlighted, true, null, null );
      }
    }

    private void ActivateCachedButtons()
    {
      if( _ButtonsToActivate != null )
      {
        for( int i = 0; i < _ButtonsToActivate.Count; ++i )
        {
          _ButtonsToActivate[ i ].interactable = true;
        }
      }
    }

    #endregion
  }
