/*
 * Fills the chapter list's cells from chapter data. For a champion profile, the last row is a
 * champion slot built from its own prefab. Rows after the profile's current chapter are shown
 * locked. The button of each unlocked cell is gathered for ChapterSelectVC, which disables these
 * buttons around cutscenes. A tap raises DidSelectChapter with the chapter and its row.
 */
using System;
using System.Collections.Generic;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;

public class ChapterSelectCellBinding : ListViewCellBinding 
{
	[SerializeField] private GameObject _ChampionSlot;
	
    public event Action<ChapterData, uint> DidSelectChapter;

	/// <summary>
	/// Only grows in this class. The Contains check keeps a rebound cell's button from being added
	/// twice.
	/// </summary>
	private List<OverdriveButton> _ButtonToActivateAfterCutscene = new List<OverdriveButton>();

	// Original character tint of each cell, kept so a reused cell can be shown unlocked again.
	private Dictionary<ChapterSelectCell, Color> _CharactersColor = new Dictionary<ChapterSelectCell, Color>();

	public List<OverdriveButton> ButtonToActivateAfterCutscene
	{
		get
		{
			return _ButtonToActivateAfterCutscene;
		}
	}

	/// <summary>
	/// True only for the last row of section 0 when the local profile is a champion; e.g. with 6
	/// items, row 5.
	/// </summary>
	private bool IsChampionSlot(IndexPath indexPath)
	{
		int numberOfItems = (int)GetComponent<ListView>().DataSource.NumberOfItems(0);

		bool atEndOfList = indexPath.Item == numberOfItems-1;
		bool championChapter = Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().IsChampion();

		return atEndOfList && championChapter;
	}

	public override void OnBindListViewCell(ListViewCell cell, IndexPath indexPath)
	{
		// The champion slot carries no chapter data, so it is initialized and the chapter binding
		// is skipped.
		if(IsChampionSlot(indexPath))
		{
			ChampionSlotCell champCell = (ChampionSlotCell)cell;
			champCell.Initialize();
			return;
		}
		
		ChapterSelectCell chapterCell = (ChapterSelectCell)cell;

		var chapter = (ChapterData)_DataSource.ObjectAtIndexPath(indexPath);
		chapterCell.ChapterSelectLabel.text = (Localization.Get("missionSelect.chapter") + " " + chapter.Name).ToUpper();

		// Rows up to and including the profile's current chapter are unlocked; e.g. current
		// chapter 2 unlocks rows 0 to 2.
		bool enabled = (int)indexPath.Item <= Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetCurrentChapter();

		// Recorded the first time a cell is seen, before the locked tint can overwrite it.
		if(!_CharactersColor.ContainsKey(chapterCell))
		{
			_CharactersColor[chapterCell] = chapterCell.Characters.color;
		}

		// Since the cell is its own scriptable object we have to handle the unavailable state here
		if(!enabled)
		{
			chapterCell.CellButton.interactable = false;
			chapterCell.StaticBackground.SetActive(false);
			chapterCell.StarImage.SetActive(false);
			chapterCell.StarsCount.gameObject.SetActive(false);
			chapterCell.Characters.color =  new Color(0, 0, 0, 0.51f);
		}
		else
		{
			chapterCell.CellButton.interactable = true;
			chapterCell.StaticBackground.SetActive(true);
			chapterCell.StarImage.SetActive(true);
			chapterCell.StarsCount.gameObject.SetActive(true);
			chapterCell.Characters.color = _CharactersColor[chapterCell];
			if(!_ButtonToActivateAfterCutscene.Contains(chapterCell.CellButton))
			{
				_ButtonToActivateAfterCutscene.Add(chapterCell.CellButton);
			}
		}
		
		chapterCell.ChapterColor.color = chapter.Color;
		// Stars are summed over the chapter's commanders against 3 per mission; e.g. 4 missions
		// show "n/12".
		int earnedStars = 0;

		for(int i = 0; i < chapter.Missions.Count; i++)
		{
			CommanderType commanderType = chapter.Missions[i].Commander;
			uint commanderId = commanderType.CommanderId;
			earnedStars += (int)Cyvavio.ApplicationServices.ProfileService.GetLocalProfile().GetStarsEarned(commanderId);
		}
		int totalStars = chapter.Missions.Count * 3;
		
		chapterCell.SetStars(earnedStars, totalStars);
		chapterCell.SetImage(chapter.ImageKey, enabled);
		chapterCell.SetRamsProjectDependency(chapter.Index);
		// Cells are reused for other rows, so old listeners are cleared before adding one that
		// captures this row's chapter and index.
		chapterCell.CellButton.onClick.RemoveAllListeners();
		chapterCell.CellButton.onClick.AddListener(() => {
			if (DidSelectChapter != null) 
			{
				DidSelectChapter(chapter, indexPath.Item);
			}
		});
	}

	public override ListViewCell CreateCellInstanceForIndexPath(IndexPath indexPath)
	{
		if(IsChampionSlot(indexPath))
		{
			GameObject championSlotObject = GameObject.Instantiate(_ChampionSlot);
			
			return championSlotObject.GetComponent<ListViewCell>();
		}
		
		return base.CreateCellInstanceForIndexPath(indexPath);
	}

	public override void OnUnbindListViewCell(ListViewCell cell, IndexPath indexPath)
	{
		// The champion cell is not a ChapterSelectCell, so the cast and cleanup run only for
		// chapter rows.
		if(!IsChampionSlot(indexPath))
		{
			ChapterSelectCell chapterCell = (ChapterSelectCell)cell;
			chapterCell.CellButton.onClick.RemoveAllListeners();
		}
	}
}
