/*
 * Supplies the game mode list with the type ids of the loaded game modes, each cell sized to the
 * serialized width. GameModeSorter orders unlocked modes before locked ones and keeps load order
 * within each group by comparing positions in a snapshot taken before the sort.
 */
using Cyvavio.Core.UI;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MG;
using System;
using AppServices = Cyvavio.ApplicationServices;

public class GameModeSorter : IComparer<uint>
{
    private List<uint> _Cells;
    public GameModeSorter(List<uint> cells)
    {
        // A copy, so tie-breaking indices stay those of load order while the list itself is being
        // sorted.
        _Cells = cells.ToList();
    }

    public int Compare(uint x, uint y)
    {
        bool xLocked = AppServices.ContentUnlockService.IsGameModeLocked(x);
        bool yLocked = AppServices.ContentUnlockService.IsGameModeLocked(y);

        // false sorts before true, so an unlocked id returns -1 against a locked one and comes
        // first.
        int compared = xLocked.CompareTo(yLocked);
        if (compared != 0)
        {
            return compared;
        }
        else
        {
            return _Cells.IndexOf(x).CompareTo(_Cells.IndexOf(y));
        }
    }
}

public class imf_GameModeDataSource : DataSource
{
    [SerializeField]
    private float _CellWidth;

    private List<uint> _Cells = new List<uint>();

    public void LoadGameData()
    {
        GameModeDataSource source = new GameModeDataSource();
        source.LoadData();

        _Cells.Clear();
        foreach (GameType gameType in source.GameModes)
        {
            _Cells.Add(gameType.GameTypeId);
        }

        SetSizeForCellDelegate((i) =>
        {
            return _CellWidth;
        });

        GameModeSorter sorter = new GameModeSorter(_Cells);
        _Cells.Sort(sorter);
    }

    public override object GetItemAtIndex(int i)
    {
        return _Cells[i];
    }

    public override int GetNumberOfItems()
    {
        return _Cells.Count;
    }
}
