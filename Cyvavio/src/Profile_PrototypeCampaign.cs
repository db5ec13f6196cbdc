/*
 * Prototype avatar customisation screen. On load it gathers the AvatarController on every object
 * tagged "Avatar". It wires four buttons that send gender, head, chest and boots changes to all of
 * those controllers, plus a back button that pops this view with a 0.3 second fade. Each time the
 * view transitions in, every collected controller reloads its avatar data.
 */
using Cyvavio;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class Profile_PrototypeCampaign : ViewController
{ 
    public Button BackButton;
	public Button genderButton;
	public Button headButton;
	public Button chestButton;
	public Button bootsButton;

	public List<AvatarController> controllers;

	// called first
	protected override void OnLoad() 
	{
		base.OnLoad();

		controllers = new List<AvatarController>();

		// Only tagged objects that exist at load time are collected; avatars created later are not
		// reached by the buttons or by the reload in DidTransitionIn.
		GameObject[] avatars = GameObject.FindGameObjectsWithTag("Avatar");
		foreach (var avatar in avatars) 
		{
			AvatarController controller = avatar.GetComponent<AvatarController>();
			if (controller)
			{
				controllers.Add(controller);
			}
		}

		genderButton.onClick.AddListener(() => 
			{
				switchGender();
			});

		headButton.onClick.AddListener(() => 
			{
				changeHead();
			});

		chestButton.onClick.AddListener(() => 
			{
				changeChest();
			});

		bootsButton.onClick.AddListener(() => 
			{
				changeBoots();
			});

		BackButton.onClick.AddListener(() => 
			{
                // With no navigation controller, the back button does nothing.
                if (NavigationController != null)
                {
				    NavigationController.PopViewController(SegueAnimationTransition.AnimationType.Fade, 0.3f, null);
                }
			});
	}

	private void switchGender()
	{
		foreach (AvatarController controller in controllers)
		{
			controller.changeGender();
		}
	}

	private void changeHead()
	{
		foreach (AvatarController controller in controllers)
		{
			controller.changeHead();
		}
	}

	private void changeChest()
	{
		foreach (AvatarController controller in controllers)
		{
			controller.changeChest();
		}
	}

	private void changeBoots()
	{
		foreach (AvatarController controller in controllers)
		{
			controller.changeBoots();
		}
	}

	protected override void DidTransitionIn()
	{
		base.DidTransitionIn();

		foreach (AvatarController controller in controllers)
		{
			controller.LoadAvatarData();
		}
	}
}
