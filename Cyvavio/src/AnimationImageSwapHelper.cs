/*
 * Each frame, shows ImageKeyB on TargetImage while Swap is true, otherwise ImageKeyA.
 */
using UnityEngine;

public class AnimationImageSwapHelper : MonoBehaviour {

  public bool Swap;
  public string ImageKeyA;
  public string ImageKeyB;
  public OverdriveImage TargetImage;

  private void Update() {
    if (TargetImage != null) {
      TargetImage.SetSpriteFromKey(Swap ? ImageKeyB : ImageKeyA, null);
    }
  }
}
