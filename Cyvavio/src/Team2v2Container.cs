using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio;
using Cyvavio.Bridge;
using Cyvavio.MatchService;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;



/// <summary>
/// Panel for a two-player team. The two lists are rebuilt on every enable, in slot order, so index
/// 0 is always Slot1 and its name label.
/// </summary>
public class Team2v2Container : BaseBehaviour
{

	// We can use this to make it easy to get a list of all the slot game objects to show or hide
	// the slots based upon the current VersusMode.
	[HideInInspector]
	public List<VersusPlayerSlot> PlayerSlots { get; set; }

	// We can use this to make it easy to get a list of all the team name text refs
	[HideInInspector]
	public List<Text> PlayerNames { get; set; }
	public VersusPlayerSlot Slot1;
	public VersusPlayerSlot Slot2;

	public Text Slot1Name;
	public Text Slot2Name;



	protected override void OnEnable()
	{
		base.OnEnable();

		// Fresh lists each enable, so a panel that is disabled and enabled again never holds
		// duplicate entries.
		PlayerSlots = new List<VersusPlayerSlot>();
		PlayerNames = new List<Text>();

		//Setup our team slot list
		PlayerSlots.Add(Slot1);
		PlayerSlots.Add(Slot2);

		//Setup our text list
		PlayerNames.Add(Slot1Name);
		PlayerNames.Add(Slot2Name);

		//Disable the names for the time being. They will be enabled after all have joined
		Slot1Name.gameObject.SetActive(false);
		Slot2Name.gameObject.SetActive(false);
	}
}
