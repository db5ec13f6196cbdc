/*
 * Tracks the items in one gamepad bay and which one is selected, with wrap-around lookups of the
 * next and previous item types. An item type of 0 is returned when no item applies.
 */
using System;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;

public class GamepadBay
{
    public List<GameItem> Items;
    public int CurrentItemIndex;
    public bool mIsStarted = false;

    public ItemActionState    mItemState;
    public BayActionState     mBayState;

    public CooldownData       mCooldownData;


    public uint                  mBayType;

    public GamepadBay(uint bayType)
    {
      mBayType = bayType;
      Items = new List<GameItem>();
      mCooldownData = new CooldownData();
    }

    public void Reset(List<GameItem> items, int currIndex)
    {
        Items = items;
        mIsStarted = false;
        CurrentItemIndex = currIndex;
    }

    public void SetCurrentItem(uint itemType)
    {
        // FindIndex gives -1 when no item has that type, after which CurrentItemType returns 0.
        CurrentItemIndex = Items.FindIndex(item => item.ItemType == itemType);
    }

    public uint CurrentItemType()
    {
        if (CurrentItemIndex != -1 && CurrentItemIndex < Items.Count)
        {
            return Items[CurrentItemIndex].ItemType;
        }
        return 0;
    }

    public uint NextItemType()
    {
        // Wraps to the start: with 3 items, index 2 gives 0, and index -1 also gives 0.
        int nextIndex = CurrentItemIndex + 1 >= Items.Count ? 0 : CurrentItemIndex + 1;
        if (nextIndex != -1 && nextIndex < Items.Count)
        {
            return Items[nextIndex].ItemType;
        }
        return 0;
    }

    public uint PreviousItemType()
    {
        int count = Items.Count;
        // Wraps to the end: with 3 items, index 0 gives 2. On an empty list the result is -1, so 0
        // is returned.
        int previousIndex = CurrentItemIndex - 1 < 0 ? (count-1) : CurrentItemIndex - 1;
        if (previousIndex != -1 && previousIndex < Items.Count)
        {
            return Items[previousIndex].ItemType;
        }
        return 0;
    }
}
