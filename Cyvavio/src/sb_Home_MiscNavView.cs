/*
 * Drives the home screen's secondary navigation, with settings, guide, loot stash and store
 * buttons and a store badge. On transition in it wires the buttons, registers the guide badge
 * source, hides the store button when the store should not show, and, if the current store is
 * empty, sends catalog and cart requests whose callbacks refresh the badge. The catalog callback
 * also starts one download coroutine per uncached item image, and transition out stops them all.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


  public class sb_Home_MiscNavView : Cyvavio.Core.UI.Navigation.View
  {

		[SerializeField] private Cyvavio.UI.OverdriveButton _SettingsButton;
		[SerializeField] private Cyvavio.UI.OverdriveButton _GuideButton;
		[SerializeField] private Cyvavio.UI.OverdriveButton _LootStashButton;
    [SerializeField] private Cyvavio.UI.OverdriveButton _StoreButton;

    [SerializeField] private Cyvavio.UI.OverdriveText _StoreBadgeLabel;
    [SerializeField] private GameObject _StoreCountBadge;
    [SerializeField] private GameObject _StoreSaleBadge;
    [SerializeField] private GameObject _StoreNeverVisitedBadge;

    protected override void WillTransitionIn()
		{
			_SettingsButton.onClick.AddListener(OnSettingsClicked);

			_GuideButton.onClick.AddListener(OnGuideClicked);

			_LootStashButton.onClick.AddListener(OnLootStashClicked);

      // The listener below is attached even when the button is hidden.
      _StoreButton.gameObject.SetActive( Cyvavio.ApplicationServices.StoreService.ShouldShowStore() );
			_StoreButton.onClick.AddListener(OnStoreClicked);

			RegisterAppGuideBadge();

      //Load the store
      if( Cyvavio.ApplicationServices.StoreService.ShouldShowStore() )
      {
        // Requests go out only while the store is empty; otherwise the badge is built from the
        // data already held.
        if (Cyvavio.ApplicationServices.StoreService.GetCurrentStore().IsEmpty())
        {
          {
            // Catalog and cart requests are sent independently, and each callback refreshes the
            // badge whenever it arrives.
            Cyvavio.RequestService.StoreCatalogRequest request = new Cyvavio.RequestService.StoreCatalogRequest(this.OnStoreUpdated);
            GameManager.RequestSession.SendRequest(request);
          }
            
          {
            Cyvavio.RequestService.GetCartRequest request = new Cyvavio.RequestService.GetCartRequest(this.OnCartUpdated);
            GameManager.RequestSession.SendRequest(request);
          }
        }
      }

      // Uses whatever store and cart data exist now; the request callbacks update the badge again
      // later.
      UpdateStoreBadge();
		}

    protected override void WillTransitionOut() {
        base.WillTransitionOut();
        // Also stops any image downloads still running.
        StopAllCoroutines();
    }

    private void RegisterAppGuideBadge()
    {
      Cyvavio.UI.CyvavioBadgeManager.RegisterBadgeSource("AppGuide", UpdateAppGuideBadge);
    }

		private int UpdateAppGuideBadge()
    {
      // Returns 1 until LatestGuideSeen reaches CURRENT_GUIDE_VERSION; for example, a stored 1
      // against version 2 gives 1, and opening the guide stores 2, giving 0.
      return CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.LatestGuideSeen, 0) >= sb_Guide_ViewController.CURRENT_GUIDE_VERSION ? 0 : 1;
		}

		private void OnSettingsClicked()
		{
			NavigationController.Push("settings_storyboard");
		}

		private void OnGuideClicked()
		{
			NavigationController.Push("guide");
		}

		private void OnLootStashClicked()
		{
			NavigationController.PresentModal("lootstash");
		}

    private void OnStoreClicked()
		{
			NavigationController.Push("store_storyboard");
		}

    private void OnStoreUpdated( Cyvavio.RequestService.Response response, bool success,  string errorMessage)
    {
      // A failed catalog load is only logged; the badge and images are left untouched.
      if( !success )
      {
        DAS.Debug("Home_ViewController","Trying to preload store failed with error message: "+errorMessage);
        return;
      }

      StoreData store = Cyvavio.ApplicationServices.StoreService.GetCurrentStore();

      DAS.Debug("StoreBehaviour::OnStoreUpdated", "Updated store is: "+store.ToString() );

      UpdateStoreBadge();

      this.DownloadAndCacheStoreImages();
    }

    private void OnCartUpdated( Cyvavio.RequestService.Response response, bool success, int code, string errorMessage )
    {
      if( !success )
      {
        DAS.Debug("Home_ViewController","Trying to preload cart failed with error message: "+errorMessage);
        return;
      }
        
      UpdateStoreBadge();
    }

    private void DownloadAndCacheStoreImages()
    {
      StoreData store = Cyvavio.ApplicationServices.StoreService.GetCurrentStore();

      foreach( Cyvavio.DriveEngine.ExternalInterface.StoreItem storeItem in store.StoreItems )
      {
        string imageUrl = storeItem.image;
        // Skips empty URLs and images already cached, and starts a separate coroutine for each
        // remaining one.
        if( !string.IsNullOrEmpty(imageUrl) && !FileUtil.IsImageCached(imageUrl) )
        {
          StartCoroutine(DownloadFromWeb(imageUrl));
        }
      }
    }
      
    private IEnumerator DownloadFromWeb (string url)
    {
      WWW www = new WWW(url);
      // Suspends until the download finishes.
      yield return www;
       
      // Bytes are cached only when the download reports no error.
      if( string.IsNullOrEmpty(www.error) )
      {
        FileUtil.CacheImageToDisk(url, www.bytes);
      }
    }
      
    /// <summary>
    /// Shows at most one badge, with the cart count first, then sale, then never-visited, else
    /// none; for example, 3 pending cart items during a sale show only the "3" count badge.
    /// </summary>
    private void UpdateStoreBadge()
    {
      StoreService storeService = Cyvavio.ApplicationServices.StoreService;
      // A null cart falls through to the store checks.
      CartData cart = storeService.GetCurrentCart();
      if( cart != null && cart.GetNumberItemsInCartWithPendingAdditions() != 0 )
      {
        _StoreBadgeLabel.text = "" + cart.GetNumberItemsInCartWithPendingAdditions();
        _StoreCountBadge.SetActive(true);
        _StoreSaleBadge.SetActive(false);
        _StoreNeverVisitedBadge.SetActive(false);
      }
      else
      {
        StoreData store = storeService.GetCurrentStore();
        // A null store skips the sale check and goes on to the visited check.
        if( store != null && store.IsSaleOccuring(store.StoreItems) )
        {
          _StoreCountBadge.SetActive(false);
          _StoreSaleBadge.SetActive(true);
          _StoreNeverVisitedBadge.SetActive(false);
        }
        else if( !storeService.HasVisitedStore() )
        {
          _StoreCountBadge.SetActive(false);
          _StoreSaleBadge.SetActive(false);
          _StoreNeverVisitedBadge.SetActive(true);
        }
        else
        {
          _StoreCountBadge.SetActive(false);
          _StoreSaleBadge.SetActive(false);
          _StoreNeverVisitedBadge.SetActive(false);
        }
      }
    }

	}
