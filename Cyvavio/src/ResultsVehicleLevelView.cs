/*
 * Animates a vehicle's XP bar on the results screen, from the pre-match values in
 * PreResultsProfileValues to the local profile's current values. XP is shown relative to the start
 * of the level, as XP earned within the level over the level's XP span. After a level-up, the bar
 * first fills to full over the old span; then the level text, span text and optional level-up
 * object update, and a second run fills from zero to the new progress. Otherwise a single run goes
 * from old to new progress, each run lasting BAR_ANIMATION_SECONDS.
 */
using System;
using static Cyvavio.ApplicationServices;
using Cyvavio.Bridge;
using Cyvavio.DriveEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Cyvavio;

public class ResultsVehicleLevelView : Cyvavio.Core.UI.Navigation.View
{

  [SerializeField]
  private OverdriveImage _VehicleImage;

  [SerializeField]
  private OverdriveText _LevelText;

  [SerializeField]
  private OverdriveText _CurrentXPText;

  [SerializeField]
  private OverdriveText _NextLevelXPText;

  [SerializeField]
  private OverdriveImage _LevelProgressBar;

  [SerializeField]
  private GameObject _LevelUpAnimationObject;

  private const float BAR_ANIMATION_SECONDS = 2.0f;

  public void Initialize(byte vehicleTypeId, PreResultsProfileValues preData)
  {
    InitializeVehicleImageAndColor(vehicleTypeId);

    // With vXP 1500, currLvlXP 1000 and nextLvlXP 2000, the fields start as "500" and "/1000".
    InitializeXpFields(preData.vRank, preData.vXP - preData.currLvlXP, preData.nextLvlXP- preData.currLvlXP);

    var profileData = ApplicationServices.ProfileService.GetLocalProfile();

    uint currentXp = profileData.GetVehicleXP(vehicleTypeId);
    uint currentLevelXpMin = profileData.GetVehicleXPForCurrentLevel(vehicleTypeId);
    uint currentLevelXpMax = profileData.GetVehicleXPForNextLevel(vehicleTypeId);
    uint currentLevel = profileData.GetVehicleLevel(vehicleTypeId);

    if (_LevelUpAnimationObject != null)
    {
      _LevelUpAnimationObject.SetActive(false);
    }

    // Only the old and final levels are compared, so a jump of several levels still plays exactly
    // two runs.
    bool levelUp = currentLevel > preData.vRank;

    // if we have leveled up then do this animation first
    //  if we dont level up, then just do the animation once.

    if (levelUp)
    {
      // End equals max here, so this run finishes with fillAmount at 1.
      StartCoroutine(XpBarCoroutine(preData.vXP - preData.currLvlXP, preData.nextLvlXP - preData.currLvlXP, preData.nextLvlXP - preData.currLvlXP,
                                    () =>
                                    {
                                      _LevelText.text = currentLevel.ToString();
                                      if (_LevelUpAnimationObject != null)
                                      {
                                        _LevelUpAnimationObject.SetActive(true);
                                      }
                                      _NextLevelXPText.text = "/" + (currentLevelXpMax - currentLevelXpMin);

                                      // With current XP 2300, level min 2000 and max 3000, the bar
                                      // rises from 0 to 300/3000, that is 0.1.
                                      StartCoroutine(XpBarCoroutine(0, currentXp - currentLevelXpMin, currentLevelXpMax - currentLevelXpMin,
                                                                    (() => { _CurrentXPText.text = (currentXp - currentLevelXpMin).ToString(); })));
                                    }));
    }
    else
    {
      StartCoroutine(XpBarCoroutine(preData.vXP - preData.currLvlXP, currentXp - currentLevelXpMin, currentLevelXpMax - currentLevelXpMin,
                                    () =>
                                    {
                                      _LevelText.text = currentLevel.ToString();
                                      _CurrentXPText.text = (currentXp - currentLevelXpMin).ToString();
                                      _NextLevelXPText.text = "/" + (currentLevelXpMax - currentLevelXpMin);
                                    }));
    }

  }

  private IEnumerator XpBarCoroutine(uint start, uint end, uint max, Action callback)
  {
    float t0 = Time.time;
    float tn = t0;
    float tf = Time.time + BAR_ANIMATION_SECONDS;
    while (tn < tf)
    {
      tn = Time.time;
      // n is the elapsed fraction of the run; with start 500 and end 1000, after 1 of 2 seconds n
      // is 0.5 and the value is 750, truncated by the uint cast.
      float n = (tn - t0) / (tf - t0);
      uint val = ((uint)(n * (float)(end - start)) + start);
      _CurrentXPText.text = val.ToString();
      // Fill is progress over the level span, for example 750/1000 gives 0.75.
      _LevelProgressBar.fillAmount = ((float)val)/((float)max);
      // Yielding null waits one frame, so text and bar update once per frame.
      yield return null;
    }

    if (callback != null)
    {
      // The callback runs once, after the timed loop, which is how the level-up case chains its
      // second run.
      callback();
    }

  }


  private void InitializeXpFields(uint level, uint currentXp, uint nextXp)
  {
    _LevelText.text = level.ToString();
    _CurrentXPText.text = currentXp.ToString();
    _NextLevelXPText.text = "/" + nextXp;
  }


  private void InitializeVehicleImageAndColor(byte vehicleTypeId)
  {
    string vehicleImageResourceKey = MetaGameServices.GetVehicleImageResourceKey(vehicleTypeId, VehicleImageType.Left,
                                                                                 VehicleImageSize.Small);

    _VehicleImage.SetSpriteFromKey(vehicleImageResourceKey, null);
  }

}
