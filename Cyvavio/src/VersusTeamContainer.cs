using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Cyvavio;
using Cyvavio.MatchService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

/// <summary>
/// Panel for a three-player team. The lists follow slot order, so index i pairs slot i+1 with its
/// name label.
/// </summary>
public class VersusTeamContainer : BaseBehaviour
{
	public VersusPlayerSlot Slot1;
	public VersusPlayerSlot Slot2;
	public VersusPlayerSlot Slot3;

	// We can use this to make it easy to get a list of all the slot game objects to show or hide
	// the slots based upon the current VersusMode.
	[HideInInspector]
	public List<VersusPlayerSlot> PlayerSlots { get; set; }



	// We can use this to make it easy to get a list of all the team name text refs
	[HideInInspector]
	public List<Text> PlayerNames { get; set; }

	public Text Slot1Name;
	public Text Slot2Name;
	public Text Slot3Name;


	protected override void OnEnable()
	{
		base.OnEnable();

		// Rebuilt on each enable so that repeated enables do not add the same slots twice.
		PlayerSlots = new List<VersusPlayerSlot>();
		PlayerNames = new List<Text>();

		//Setup our team slot list
		PlayerSlots.Add(Slot1);
		PlayerSlots.Add(Slot2);
		PlayerSlots.Add(Slot3);

		//Setup our text list
		PlayerNames.Add(Slot1Name);
		PlayerNames.Add(Slot2Name);
		PlayerNames.Add(Slot3Name);

		//Disable the names for the time being. They will be enabled after all have joined
		Slot1Name.gameObject.SetActive(false);
		Slot2Name.gameObject.SetActive(false);
		Slot3Name.gameObject.SetActive(false);
	}
}
