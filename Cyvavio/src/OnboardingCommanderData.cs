/*
 * Serializable commander record: id, prefab name, resource key, unlocked game modes.
 */
using UnityEngine;

[System.Serializable]
public class OnboardingCommanderData {

  public uint id;
  public string prefabName;
  public string resourceKey;
  public uint[] gameModesUnlocked;
}
