/*
 * Keeps the local profile's avatar paper-doll data on this object. Awake loads it and hands it to
 * a sibling AvatarPaperDollController as a full-body rig, and each change method refreshes its
 * images and then writes the same data back to the profile.
 */
using UnityEngine;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;

public class AvatarController : Cyvavio.BaseBehaviour
{
	// holds the avatar data
	[SerializeField] private AvatarPaperDoll _currentAvatar = null;

	protected override void Awake()
	{
		base.Awake();

		// Runs on every Awake, so each instance starts from the stored profile and the serialized
		// field is overwritten.
		LoadAvatarData();
	}

	public void LoadAvatarData()
	{
		_currentAvatar = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetAvatarPaperDollData();

		AvatarPaperDollController paperDoll = GetComponent<AvatarPaperDollController>();
		// Without a paper-doll controller on the same GameObject, the data is still stored but not
		// applied.
		if( null != paperDoll )
		{
			paperDoll.ConfigureAvatar( _currentAvatar, AvatarPaperDollController.AvatarRigType.FullBody );
		}
	}

	private void SaveAvatarData()
	{
		Cyvavio.ApplicationServices.ProfileService.SetAvatarPaperDoll( _currentAvatar );
	}

	public void updateAvatarImages()
	{
		updateHeadImage();
		updateChestImage();
		updateBootsImage();
		updateBodyImage();
	}

  void updateHeadImage()
  {
  }

  void updateChestImage()
  {
  }

  void updateBootsImage()
  {
  }

  void updateBodyImage()
  {
  }

  public void changeGender()
	{
    updateAvatarImages();
		SaveAvatarData();
	}
  
  public void changeHead()
  {
    updateHeadImage();
    SaveAvatarData();
  }

  public void changeChest()
  {
    updateChestImage();
    SaveAvatarData();
  }

  public void changeBoots()
  {
    updateBootsImage();
    SaveAvatarData();
  }

  // helper return method
  private bool IsMale()
  {
    if (_currentAvatar != null)
    {
      return AvatarData.GetAvatarCharacter(_currentAvatar.character).IsMale();
    }
    else
    {
      // With no data loaded, this logs the error and reports not male.
      DAS.Error("AvatarController.IsMale.NullAvatar", "_currentAvatar is null");
      return false;
    }
  }
}
