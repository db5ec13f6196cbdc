/*
 * Maps a gender code to fixed resource paths for commander head, torso and full-body images, with
 * one pair of paths per image kind.
 */
using UnityEngine;

public class AvatarImageHelper {

  private const string MALE_HEAD_RESOURCE_KEY = "CommanderDriver1/CommanderDriver1_head";
  private const string FEMALE_HEAD_RESOURCE_KEY = "CommanderDriver2/CommanderDriver2_head";
  private const string MALE_TORSO_RESOURCE_KEY = "CommanderDriver1/CommanderDriver1_torso";
  private const string FEMALE_TORSO_RESOURCE_KEY = "CommanderDriver2/CommanderDriver2_torso";
  private const string MALE_FULLBODY_RESOURCE_KEY = "CommanderDriver1/CommanderDriver1_fullbody";
  private const string FEMALE_FULLBODY_RESOURCE_KEY = "CommanderDriver2/CommanderDriver2_fullbody";

  /// <summary>
  /// Only FEMALE_GENDER (1) picks the CommanderDriver2 paths. Any other value, such as 0 or
  /// MALE_GENDER, gets the CommanderDriver1 paths, which is also what the default argument gives.
  /// </summary>
  public const ushort MALE_GENDER = 2;
  public const ushort FEMALE_GENDER = 1;

  public static string HeadImageResourceKey(ushort gender = MALE_GENDER) {
    return gender == FEMALE_GENDER ? FEMALE_HEAD_RESOURCE_KEY : MALE_HEAD_RESOURCE_KEY;
  }

  public static string TorsoImageResourceKey(ushort gender = MALE_GENDER) {
      return gender == FEMALE_GENDER ? FEMALE_TORSO_RESOURCE_KEY : MALE_TORSO_RESOURCE_KEY;
  }

  public static string FullBodyImageResourceKey(ushort gender = MALE_GENDER) {
    return gender == FEMALE_GENDER ? FEMALE_FULLBODY_RESOURCE_KEY : MALE_FULLBODY_RESOURCE_KEY;
  }
}
