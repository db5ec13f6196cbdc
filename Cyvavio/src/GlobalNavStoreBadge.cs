/*
 * Drives the store row's badge, which shows a cart item count, a sale marker, or a new marker
 * while the store has not been visited. In Awake it deactivates itself when the store should not
 * be shown. If the current catalog is empty, it also requests both the catalog and the cart. Each
 * successful response, each enable and each external UpdateStoreBadge call recomputes the badge.
 * The result is raised through OnBadgeCountUpdate under the store badge type, which
 * GlobalNavCellBinding folds into its total.
 */
using System;
using Cyvavio;
using Cyvavio.RequestService;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;

public class GlobalNavStoreBadge : MonoBehaviour
{
  /// <summary>
  /// Raised with the store badge type and a count after every recompute.
  /// </summary>
  public event Action<string, int> OnBadgeCountUpdate;

  private void Awake() {
    gameObject.SetActive(ApplicationServices.StoreService.ShouldShowStore());

    // Requests are sent only while no catalog is loaded; a failed response is only logged and
    // leaves the badge as it was.
    if(ApplicationServices.StoreService.ShouldShowStore()  && ApplicationServices.StoreService.GetCurrentStore().IsEmpty()){
      StoreCatalogRequest request = new StoreCatalogRequest(OnStoreUpdated);
      GameManager.RequestSession.SendRequest(request);
      GetCartRequest cart_request = new GetCartRequest(OnCartUpdated);
      GameManager.RequestSession.SendRequest(cart_request);
    }
  }
#pragma warning disable 649
  [SerializeField]
  private Cyvavio.UI.OverdriveText _CountLabel;
  [SerializeField]
  private GameObject _CountBadge;
  [SerializeField]
  private GameObject _SaleBadge;
  [SerializeField]
  private GameObject _NewBadge;
#pragma warning restore 649

  /// <summary>
  /// Recomputes each time the object becomes active, so the badge reflects any cart or visit
  /// changes made meanwhile.
  /// </summary>
  private void OnEnable() {
    UpdateStoreBadge();
  }

  private void OnStoreUpdated(Response response, bool success, string errorMessage) {
    
    if(!success) {
      DAS.Debug("Home_ViewController", "Trying to preload store failed with error message: " + errorMessage);
      return;
    }
    var store = ApplicationServices.StoreService.GetCurrentStore();

    DAS.Debug("StoreBehaviour::OnStoreUpdated", "Updated store is: " + store.ToString());
    UpdateStoreBadge();
  }

  private void OnCartUpdated(Response response, bool success, int code, string errorMessage) {
    if(!success) {
      DAS.Debug("Home_ViewController", "Trying to preload cart failed with error message: " + errorMessage);
      return;
    }
    UpdateStoreBadge();
  }

  public void UpdateStoreBadge() {
    StoreService service = ApplicationServices.StoreService;

    var cart = service.GetCurrentCart();
    var store = service.GetCurrentStore();
    // Count and sale markers start hidden, and the new marker follows only the visited flag; a
    // cart count or a sale below overrides it.
    _CountBadge.SetActive(false);
    _SaleBadge.SetActive(false);

    bool visited = service.HasVisitedStore();
    _NewBadge.SetActive(!visited);

    int badgeCount = 0;
    // Priority is cart count first, then sale; the new marker shows only when neither applies.
    if (cart != null && cart.GetNumberItemsInCartWithPendingAdditions() != 0) {
      badgeCount = cart.GetNumberItemsInCartWithPendingAdditions();
      _CountLabel.text = badgeCount.ToString();
      _CountBadge.SetActive(true);
      _SaleBadge.SetActive(false);
      _NewBadge.SetActive(false);
    }
    else if (store != null && store.IsSaleOccuring(store.StoreItems)) {
      _CountBadge.SetActive(false);
      _SaleBadge.SetActive(true);
      _NewBadge.SetActive(false);
    }

    // We should notify whoever is listening of the badge count, zero when no badge is shown
    bool badgeShown = _CountBadge.activeSelf || _SaleBadge.activeSelf || _NewBadge.activeSelf;
    if(OnBadgeCountUpdate != null) {
      // A shown count badge reports the cart count, a sale or new marker reports 1 through
      // Math.Max with 0, and no marker reports 0; e.g. 3 cart items gives 3, a sale alone gives 1.
      OnBadgeCountUpdate(GlobalNavCellBinding.BADGE_TYPE_STORE, badgeShown ? Math.Max(badgeCount, 1) : 0);
    }
  }
}
