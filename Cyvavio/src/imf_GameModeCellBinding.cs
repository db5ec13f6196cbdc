/*
 * Binds game mode ids from the list's data source to game mode cells. On bind it reads each mode's
 * lock and badge state from the content unlock service and initializes the cell with them. A
 * cell's selection is forwarded to OnGameModeSelected, and the mode's badge is then removed if it
 * still has one.
 */
using Cyvavio.Core.UI;
using UnityEngine;
using System;
using MG;
using AppServices = Cyvavio.ApplicationServices;

public class imf_GameModeCellBinding : ListViewCellBinding
{
    public Action<uint> OnGameModeSelected;

    protected override void OnBindCell(ListViewCell cell, int index, object dataForCell)
    {
        imf_GameModeListViewCell gameModeCell = cell as imf_GameModeListViewCell;

        var gameTypeId = (uint)dataForCell;
        bool locked = AppServices.ContentUnlockService.IsGameModeLocked(gameTypeId);
        bool badged = AppServices.ContentUnlockService.IsGameModeBadged(gameTypeId);
        gameModeCell.Initialize(gameTypeId, badged, locked);
        // Removing before adding keeps a single subscription when a recycled cell is bound again.
        gameModeCell.OnSelected -= OnCellSelected;
        gameModeCell.OnSelected += OnCellSelected;
    }

    private void OnCellSelected(uint gameModeId)
    {
        if (OnGameModeSelected != null)
        {
            OnGameModeSelected(gameModeId);
        }

        if (AppServices.ContentUnlockService.IsGameModeBadged(gameModeId))
        {
            AppServices.ContentUnlockService.RemoveGameModeBadge(gameModeId);
        }
    }

    protected override void OnUnbindCell(ListViewCell cell, int index, object dataForCell)
    {
        imf_GameModeListViewCell gameModeCell = cell as imf_GameModeListViewCell;
        gameModeCell.OnSelected -= OnCellSelected;
    }
}
