/*
 * Holds the UI image for an avatar and applies alpha and mirroring to it. The paper-doll
 * controller sends part images, colours and gear visibility through the properties and methods
 * here, while SetAlpha and FlipRig act directly on the image or the transform.
 */
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class AvatarRig : View {
  public OverdriveImage _AvatarImage;

  public const Int32 MALE = 2;
  public const Int32 FEMALE = 1;

  public const string MALE_RESOURCE_KEY = "CommanderDriver1/CommanderDriver1_torso";
  public const string FEMALE_RESOURCE_KEY = "CommanderDriver2/CommanderDriver2_torso";



  private void SetImageAlpha(Image img , float alpha) {
    if (img == null) {
      return;
    }
    // Color is a struct, so the copy is changed and then written back; a null image is ignored.
    var col = img.color;
    col.a = alpha;
    img.color = col;
  }

  public void SetAlpha(float alpha) {
    SetImageAlpha(_AvatarImage , alpha);
  }

  public string HeadImage {  set { } }
  public string LegsImage {  set { } }
  public string TorsoImage {  set { } }
  public string ChestImage {  set { } }
  public string BeltImage { set { } }
  public string HelmetImage { set { } }

  public Color AvatarColorFullBody { set { } }
  public Color AvatarColorTorso { set { } }
  public Color AvatarColorHead { set { } }


  public void HideGear() { }
  public void SetGearSlotVisibility(EAvatarBodyPartType partType , bool isShown) { }

  public void FlipRig() {
    // Sets the scale outright rather than negating it, so repeated calls keep the rig mirrored and
    // any earlier scale is replaced.
    transform.localScale = new Vector3(-1.0f , 1.0f , 1.0f);
  }

}
