/*
 * Shows the loot stash list and its empty state, and closes itself once opening loot leaves the
 * list empty. It listens to the binding's DidOpenLoot only while enabled, and on disable syncs
 * profile data for a logged-in account. Closing clears the home screen's stash flag when home
 * presented it, dismisses, then destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;

public class LootStash_ViewController : Cyvavio.Core.UI.Navigation.ViewController {
  [SerializeField]
  private Cyvavio.UI.OverdriveButton _closeButton;
  [SerializeField]
  private GameObject _lootContainer;
  [SerializeField]
  private GameObject _lootBoxPrefab;
  [SerializeField]
  private GameObject _emptyLootContainer;
  [SerializeField]
  private LootStash_DataSource _lootData;
  [SerializeField]
  private LootStash_ListViewCellBinding _lootBinding;
  [SerializeField]
  private Cyvavio.Core.UI.ListView _lootListView;

  protected override void ViewDidLoad() {
    base.ViewDidLoad();

    // Serialized references left unassigned are looked up among the children instead.
    if (_lootData == null) {
      _lootData = GetComponentInChildren<LootStash_DataSource>();
    }
    if (_lootBinding == null) {
      _lootBinding = GetComponentInChildren<LootStash_ListViewCellBinding>();
    }
    if (_lootListView == null) {
      _lootListView = GetComponentInChildren<Cyvavio.Core.UI.ListView>();
    }

    _closeButton.onClick.AddListener(CloseView);
  }

  private void UpdateEmptyState() {
    // NumberOfItems is unsigned, so this holds only at zero.
    if (_lootData.NumberOfItems(0) <= 0) {
      _emptyLootContainer.SetActive(true);
      CloseView();
    } else {
      _emptyLootContainer.SetActive(false);
    }
  }

  protected override void OnEnable() {
    base.OnEnable();
    DAS.Event("ui.loot_stash.enter", string.Empty);
    _lootBinding.DidOpenLoot += UpdateEmptyState;
    // Uses a fresh count built from the profile rather than the data source's list.
    _emptyLootContainer.SetActive(LootStash_DataSource.GetNumLootStashes() <= 0);
  }

  protected override void OnDisable() {
    base.OnDisable();
    DAS.Event("ui.loot_stash.exit", string.Empty);
    _lootBinding.DidOpenLoot -= UpdateEmptyState;
    // Sync our data now that we've inspected everything in the cache.
    if (Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().IsLoggedIn()) {
      Cyvavio.ApplicationServices.AccountService.SyncProfileData(Cyvavio.ApplicationServices.AccountService.GetCurrentAccount().UserId);
    }
  }

  private void CloseView() {
    // default controller assumes modal flow, home view assumes custom flow
    if (PresentingViewController is Home_ViewController) {
      Home_ViewController presenter = (Home_ViewController)PresentingViewController;
      presenter.LootStashDisplayed = false;
    }

    DismissViewController();
    UnityEngine.Object.Destroy(gameObject);
  }
}
