using System.Collections.Generic;
using Cyvavio.Core.UI;
using Cyvavio.Core.Utilities;
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using Xunit;

namespace Cyvavio.Tests
{
    public class AccountTests : PlayerTest
    {
        [Fact]
        public void SavedAccountListShowsTheEngineAccountsAndATapPicksTheUserId()
        {
            var go = (GameObject)Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/AccountSavedAccountList"));
            FrameLoop.Step();
            var list = go.GetComponent<ListView>();
            var source = go.GetComponent<AccountSavedAccountList_DataSource>();
            // The saved drivers as the engine's savedDriversCallback carries them.
            source.SavedAccounts = new List<SavedAccount> {
                new SavedAccount("u-1", "Guest", 10, "guest"),
                new SavedAccount("u-2", "Ace", 250, "active"),
            };
            string picked = null;
            ((AccountSavedAccountList_CellBinding)list.CellBinding).DidPressCellAction = id => picked = id;
            list.ReloadData();

            Assert.Equal(2, list.Count);
            var guest = (AccountSavedAccountList_ItemCell)list.Get(0);
            Assert.Equal(Localization.Get("username.guest").ToUpper(), guest.DriverName.text);
            var ace = (AccountSavedAccountList_ItemCell)list.Get(1);
            Assert.Equal("ACE", ace.DriverName.text);
            Assert.Equal("250", ace.DriverCoins.text);
            ace.CellButton.onClick.Invoke();
            Assert.Equal("u-2", picked);
        }
    }
}
