/*
 * Shows a vehicle's level, its XP progress within that level, and a progress bar. Both
 * SetVehicleLevel overloads gather the level, total XP and the XP thresholds for the current and
 * next level, from either a live profile or a pre-results snapshot. SetVehicleLevelValues then
 * computes the fill fraction, hides the XP numbers at the maximum level, and either sets the bar
 * at once or animates it. The previous target fraction becomes the starting point for the next
 * call, so a snapshot call followed by a live call animates the gain.
 */
using System;
using Cyvavio.Bridge;
using Cyvavio.MatchService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class VehicleLevelView : View {
  /// <summary>
  /// Level caps are 10 for trucks and 20 for other vehicles; at or above the cap the XP numbers are
  /// hidden.
  /// </summary>
  public static readonly uint VEHICLE_MAX_LEVEL = 20;
  public static readonly uint TRUCK_MAX_LEVEL = 10;

  [SerializeField]
  Text _LevelText;
  [SerializeField]
  OverdriveImage _LevelProgressBar;
  [SerializeField]
  Text _LevelProgressNText;
  [SerializeField]
  OverdriveText _LevelProgressDText;
  [SerializeField]
  OverdriveImage _LevelBGImage;

  [SerializeField]
  bool _IsAnimated = true;

  [SerializeField]
  float _AnimationDurationSeconds = 2f;

  /// <summary>
  /// _DisplayPercent is the fraction currently drawn; _RankPercent is the target fraction from the
  /// latest call.
  /// </summary>
  float _DisplayPercent;
  float _RankPercent;

  bool _IsInitialized;

  public Text LevelText { get{ return _LevelText; }}
  public OverdriveImage LevelProgressBar { get{ return _LevelProgressBar; }}
  public Text LevelProgressNText { get{ return _LevelProgressNText; }}
  public OverdriveText LevelProgressDText { get{ return _LevelProgressDText; }}
  public OverdriveImage LevelBGImage { get{ return _LevelBGImage; }}

  public void SetVehicleLevel(ProfileData profile, byte vehicleTypeId) {
    uint level = profile.GetVehicleLevel(vehicleTypeId);
    uint xp = profile.GetVehicleXP(vehicleTypeId);
    uint currentXP = profile.GetVehicleXPForCurrentLevel(vehicleTypeId);
    uint nextXP = profile.GetVehicleXPForNextLevel(vehicleTypeId);

    SetVehicleLevelValues(vehicleTypeId, level, xp, currentXP, nextXP);
  }
  
  public void SetVehicleLevel(PreResultsProfileValues prevProf) {
    uint level = prevProf.vRank;
    uint xp = prevProf.vXP;
    uint currentLevelXP = prevProf.currLvlXP;
    uint nextLevelXP = prevProf.nextLvlXP;

    SetVehicleLevelValues(prevProf.vehicleTypeId, level, xp, currentLevelXP, nextLevelXP);
  }

  void SetVehicleLevelValues(byte vehicleTypeId, uint vehicleLevel, uint vehicleXP, uint currentLevelXP, uint nextLevelXP) 
  {
    // only animate if not setting level view for the first time for a vehicle
    _IsInitialized = (_DisplayPercent > 0f || _RankPercent > 0f);

    // The previous target becomes the start point of any animation.
    _DisplayPercent = _RankPercent;
    // With xp 1500, current-level XP 1000 and next-level XP 2000, the fraction is 500/1000 = 0.5.
    // A next-level XP below the current-level XP forces a full bar.
    _RankPercent = (float)(vehicleXP - currentLevelXP)/(float)(nextLevelXP - currentLevelXP);
    if (_RankPercent < 0f)
    {
      _RankPercent = 0f;
    } 
    else if (_RankPercent > 1f || nextLevelXP < currentLevelXP)
    {
      _RankPercent = 1f;
    }

    uint vehicleMaxLevel = Cyvavio.MatchService.Vehicle.GetIsTruck(vehicleTypeId) ? TRUCK_MAX_LEVEL : VEHICLE_MAX_LEVEL;
    if (vehicleLevel >= vehicleMaxLevel)
    {
      _LevelProgressNText.gameObject.SetActive(false);
      _LevelProgressDText.gameObject.SetActive(false);
    }
    else
    {
      _LevelProgressNText.gameObject.SetActive(true);
      _LevelProgressDText.gameObject.SetActive(true);
      // The numerator is XP earned within the level and the denominator is the size of the level,
      // for example "500" and " / 1000".
      _LevelProgressNText.text = _SetDisplayNumber(vehicleXP - currentLevelXP);
      _LevelProgressDText.text = " / " + _SetDisplayNumber(nextLevelXP - currentLevelXP);
    }
    _LevelText.text = vehicleLevel.ToString();

    // Animates only when the bar already showed a nonzero fraction, the target grew and the object
    // is active, since StartCoroutine needs an active object. A decrease always snaps.
    if (_IsAnimated && _IsInitialized && (_RankPercent > _DisplayPercent) && gameObject.activeInHierarchy)
    {
      StartCoroutine(AnimateProgressBar());
    }
    else
    {
      SetProgressBarValue(_RankPercent);
    }
  }

  IEnumerator AnimateProgressBar()
  {
    while (_DisplayPercent < _RankPercent)
    {
      // Each frame moves by _RankPercent * smoothDeltaTime / duration, so filling from 0 takes
      // about _AnimationDurationSeconds. A target of 0.6 over 2 s fills at 0.3 per second.
      _DisplayPercent = Mathf.MoveTowards(_DisplayPercent, _RankPercent, _RankPercent * Time.smoothDeltaTime / _AnimationDurationSeconds);
      SetProgressBarValue(_DisplayPercent);

      yield return null;
    }
  }

  string _SetDisplayNumber (uint num)
  {
    string displayString = string.Empty;
    string suffix = string.Empty;
    float numFloat = (float)num;

    // 1,234,567 becomes "1.23M" and 250,000 becomes "250K"; values below 100,000 are shown in
    // full.
    if (num >= 1000000) {
      suffix = "M";
      numFloat /= 1000000f;
      numFloat = (float)System.Math.Round(numFloat, 2);
    } else if (num >= 100000) {
      suffix = "K";
      numFloat /= 1000f;
      numFloat = (float)System.Math.Round(numFloat, 2);
    }

    displayString = numFloat.ToString() + suffix;

    return displayString;
  }

  void SetProgressBarValue(float percentage)
  {
    // handle filled images
    if (LevelProgressBar.type == Image.Type.Filled)
    {
      // Filled images take the fraction directly as fillAmount, from 0 to 1.
      LevelProgressBar.fillAmount = percentage;
      return;
    }

    // otherwise treat image as part of a "mask" by scaling from parent edge
    RectTransform parent = LevelProgressBar.rectTransform.parent as RectTransform;
    // For a parent 400 wide at 0.25, the bar is 100 wide and inset 300 from the right edge, so it
    // sits against the left side.
    float progressWidth = parent.rect.width * percentage;
    float inverseProgressWidth = parent.rect.width - progressWidth;
    LevelProgressBar.rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, inverseProgressWidth, progressWidth);
  }
}
