/*
 * Modal that lists the player's loot stashes. On entry it fills in unassigned references from
 * child components, wires the close button to dismiss, logs an enter event and listens for opened
 * loot to refresh the empty state. On exit it logs, unsubscribes and syncs profile data when the
 * account is logged in.
 */
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using UnityEngine;

public class sb_LootStash_Modal : ViewController
{
  [SerializeField] private OverdriveButton _closeButton;
  [SerializeField] private GameObject _lootContainer;
  [SerializeField] private GameObject _lootBoxPrefab;
  [SerializeField] private GameObject _emptyLootContainer;
  [SerializeField] private LootStash_DataSource _lootData;
  [SerializeField] private LootStash_ListViewCellBinding _lootBinding;

  [SerializeField] private ListView _lootListView;

  protected override void WillTransitionIn()
  {
    if (_lootData == null)
    {
      _lootData = GetComponentInChildren<LootStash_DataSource>();
    }

    if (_lootBinding == null)
    {
      _lootBinding = GetComponentInChildren<LootStash_ListViewCellBinding>();
    }
    if (_lootListView == null)
    {
      _lootListView = GetComponentInChildren<ListView>();
    }
    _closeButton.onClick.AddListener(NavigationController.DismissModal);
    DAS.Event("ui.loot_stash.enter", string.Empty);
    // listen to update the empty state
    _lootBinding.DidOpenLoot += UpdateEmptyState;
    // The initial empty state uses the static stash count, while later updates read the item count
    // of section 0 from the data source.
    _emptyLootContainer.SetActive(LootStash_DataSource.GetNumLootStashes() <= 0);
  }

  protected override void WillTransitionOut()
  {
    DAS.Event("ui.loot_stash.exit", string.Empty);
    _lootBinding.DidOpenLoot -= UpdateEmptyState;
    if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn())
    {
      Cyvavio.ApplicationServices.AccountService.SyncProfileData(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }
  }

  private void UpdateEmptyState()
  {
    // Opening the last stash shows the empty container and closes the modal; with items left, the
    // container is only hidden.
    if (_lootData.NumberOfItems(0) <= 0)
    {
      _emptyLootContainer.SetActive(true);
      NavigationController.DismissModal();
    }
    else
    {
      _emptyLootContainer.SetActive(false);
    }
  }
}
