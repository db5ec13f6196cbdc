/*
 * Keeps the client-side copy of the store catalog and shopping cart and exchanges messages with
 * the engine through ExternalInterfaceMessageDispatcher. Each Request method builds a
 * ToEngineMessage and sends it. The replies reach the handlers that Initialize subscribes; those
 * handlers update CurrentStore, CurrentCart, FunnelId or IsApplePaySupported and then raise events
 * for the UI. Cart edits are staged locally, with additions keyed by sku and quantity changes
 * keyed by itemId. They reach the engine only when RequestAddMultipeItemsToCart or
 * RequestUpdateCartWithPendingChanges is called. A successful cartUpdated reply drops both staging
 * maps and rebuilds the cart lines in the local CurrentCartOrdering sequence.
 */
using Cyvavio;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using System;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Service that manages our purchase UI flow
/// </summary>
public class StoreService : IService {
  /// <summary>
  /// Creates an empty cart, store and ordering so the getters return usable objects before any
  /// engine reply arrives. Apple Pay is treated as unsupported until the payment capabilities reply
  /// arrives.
  /// </summary>
  public StoreService() {
    CurrentCart = new CartData();
    CurrentStore = new StoreData();
    CurrentCartOrdering = new List<string>();
    IsApplePaySupported = false;
  }

  // Note that these need to be in sync with the con car store "display_order"s
  public const uint STORE_TAB_CARS_DISPLAY_ORDER = 0;
  /// <summary>
  /// GetCategoryForIndex switches on these uint values, so changing one changes which StoreCategory
  /// a tab index resolves to.
  /// </summary>
  public const uint STORE_TAB_TRACKS_DISPLAY_ORDER = 1;
  public const uint STORE_TAB_SPECIALS_DISPLAY_ORDER = 2;
  public const uint STORE_TAB_ACCESSORIES_DISPLAY_ORDER = 3;
  public const uint STORE_TAB_COZMO_DISPLAY_ORDER = 4;

  /// <summary>
  /// These are plain ints, so they can be compared with the errorCode that
  /// HandleApplePayCompletedCallback casts to int and passes through OnApplePayCompleted.
  /// </summary>
  public const int APPLE_PAY_USER_CANCELLED_CODE = -1;
  public const int APPLE_PAY_SUCCESS_CODE = 0;
  public const int APPLE_PAY_FAILURE_CODE = 1;
  public const int APPLE_PAY_INVALID_BILLING_CODE = 2;
  public const int APPLE_PAY_INVALID_SHIPPING_CODE = 3;
  public const int APPLE_PAY_INVALID_CONTACT_CODE = 4;

  public bool ShowSpecificTab;
  public StoreCategory StartingStoreCategory;

  public bool ShowSpecificVehicle;
  public byte StartingVehicleId;

  public bool IsApplePay;

  /// <summary>
  /// Written only by HandlePaymentCapabilitiesCallback, so it stays false until
  /// RequestPaymentCapabilities has been answered.
  /// </summary>
  public bool IsApplePaySupported { get; private set; }

  /// <summary>
  /// Every event in this class is invoked only after a null check, so raising one with no
  /// subscribers does nothing. Subscribers run synchronously inside the request method or the
  /// engine callback that raises them.
  /// </summary>
  public event Action<bool, string> OnStoreDataUpdated;
  /// <summary>
  /// Raised after every cartUpdated reply, including failed ones; on failure the cart and its
  /// pending changes are left as they were.
  /// </summary>
  public event Action<bool, int, string> OnCartDataUpdated;
  public event Action<bool, int, string> OnEmailCartUpdated;
  public event Action OnRequestStoreData;
  public event Action OnRequestAddItemToCart;
  public event Action OnRequestAddMultipleItemsToCart;
  public event Action OnRequestSetCartItemQuantity;
  /// <summary>
  /// Raised by AddPendingUpdate and SubtractPendingUpdate after the staged quantity changes;
  /// nothing is sent to the engine at that point.
  /// </summary>
  public event Action OnPendingCartChanges;
  public event Action<string> OnDeepLinkGuidAvailable;
  public event Action<bool, string> OnFetchCartUrlComplete;
  public event Action<bool, int, string> OnApplePayCompleted;
  public event Action<string, ushort[]> OnVirtualRewardsAvailable;
  public event Action<bool> OnDidUserMakePurchaseCallback;
  public event Action OnVirtualrewardsAlreadyRedeemedCallback;

  /// <summary>
  /// Handlers run only for messages that arrive after these subscriptions, so this must be called
  /// before the first request whose reply matters.
  /// </summary>
  public void Initialize() {
    // Subscribe to store updated events coming from the engine
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.storeUpdated, this, HandleStoreUpdatedCallback);

    // Subscribe to cart updated events coming from the engine
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.cartUpdated, this, HandleCartUpdatedCallback);

    // Subscribe to email cart events coming from the engine
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.emailCartCallback, this, HandleEmailCartCallback);

    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.testDeepLinkReceived, this, HandleTestDeepLinkReceived);

    // Subscription to the callback to show the link to the cart
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.fetchCartUrlCallback, this, HandleFetchCartUrlCallback);

    // Subscription to the callback to give us the route for deep links
    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.funnelIdUpdated, this, HandleFunnelIdCallback);

    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.paymentCapabilitiesCallback, this, HandlePaymentCapabilitiesCallback);

    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.applePayCompletedCallback, this, HandleApplePayCompletedCallback);

    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.virtualRewardsForSkuCallback, this, HandleVirtualRewardsForSkuCallback);

    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.didUserMakePurchaseCallback, this, HandleDidUserMakePurchaseCallback);

    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.virtualRewardsAlreadyRedeemedCallback, this, HandleVirtualRewardsAlreadyRedeemedCallback);
  }

  public bool ShouldShowStore() {
    bool isFeatureEnabled = ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Store);
    // The store is shown only when the Store feature flag is on and the current location allows
    // the store.
    return isFeatureEnabled && ApplicationServices.GetCurrentLocation().IsStoreAvailableInCountry();
  }

  public bool ShouldShowApplePay() {
    bool isFeatureEnabled = ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Apple_Pay);
    // All three conditions must hold, so this stays false until the payment capabilities reply
    // reports support, even when the flag and the country allow it.
    return isFeatureEnabled && IsApplePaySupported && ApplicationServices.GetCurrentLocation().IsStoreAvailableInCountry();
  }

  public bool ShouldShowVirtualRewards() {
    return ApplicationServices.FeatureGate.IsFeatureEnabled(FeatureType.Virtual_Rewards);
  }

  public bool HasVisitedStore() {
    int hasVisitedStoreInt = CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.HasEnteredStore, 0);
    // The preference defaults to 0 (not visited); Convert.ToBoolean turns any nonzero int into
    // true.
    bool hasVisitedStore = Convert.ToBoolean(hasVisitedStoreInt);

    return hasVisitedStore;
  }

  public void VisitStore() {
    // Stores 1, which HasVisitedStore reads back as true; no method in this class sets it back to
    // 0.
    CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.HasEnteredStore, 1);
  }

  public StoreData GetCurrentStore() {
    // Returns the live object rather than a copy, so changes made by callers alter the service's
    // own state; the same holds for the cart and ordering getters below.
    return CurrentStore;
  }

  public CartData GetCurrentCart() {
    return CurrentCart;
  }

  public List<string> GetCurrentCartOdering() {
    return CurrentCartOrdering;
  }

  public string GetFunnelId() {
    // Empty until a funnelIdUpdated reply arrives.
    return FunnelId;
  }

  // CartOrdering is a local list of items in the cart and their ordering in the UI
  private void ClearCartOrdering() {
    CurrentCartOrdering.Clear();
  }

  // Check whether the current vehicle id is within the catalog
  public bool IsVehicleInCatalog(byte vehicleId) {
    // Accepts ids 10 through 14 inclusive, five values in all; 9 and 15 both return false.
    return vehicleId >= 10 && vehicleId <= 14;
  }

  /// <summary>
  /// A pending update holds the target quantity, not a delta. With a cart quantity of 3, the first
  /// call stages 2. A following AddPendingUpdate brings it back to 3, which equals the cart
  /// quantity, so the entry is removed and nothing is left to send.
  /// </summary>
  public void SubtractPendingUpdate(uint itemId) {
    CartItem cartItem = FindCartItem(itemId);
    if (cartItem == null) {
      DAS.Error("CartData::AddPendingUpdate", "Trying to update quantity of item that doesn't exist");
      return;
    }
    ushort initialQuantity = cartItem.quantity;

    if (CurrentCart.PendingCartUpdates.ContainsKey(itemId)) {
      CurrentCart.PendingCartUpdates[itemId].quantity -= 1;
      // Once the staged quantity matches the quantity the engine last reported, the entry is
      // dropped so an unchanged line is not sent.
      if (CurrentCart.PendingCartUpdates[itemId].quantity == initialQuantity) {
        CurrentCart.PendingCartUpdates.Remove(itemId);
      }
    }
    else {
      // Nothing here stops at zero: a cart quantity of 0 gives (ushort)(0 - 1), which is 65535.
      CurrentCart.PendingCartUpdates.Add(itemId, new CartItemUpdate(itemId, (ushort)(initialQuantity - 1), cartItem.sku));
    }

    if (OnPendingCartChanges != null) {
      OnPendingCartChanges();
    }
  }

  /// <summary>
  /// Mirror of SubtractPendingUpdate in the upward direction. No maximum is checked here;
  /// GetMaxQuantityAllowedForItem(uint) gives the cap a caller can compare against.
  /// </summary>
  public void AddPendingUpdate(uint itemId) {
    CartItem cartItem = FindCartItem(itemId);
    if (cartItem == null) {
      DAS.Error("CartData::AddPendingUpdate", "Trying to update quantity of item that doesn't exist");
      return;
    }
    ushort initialQuantity = cartItem.quantity;

    if (CurrentCart.PendingCartUpdates.ContainsKey(itemId)) {
      CurrentCart.PendingCartUpdates[itemId].quantity += 1;
      if (CurrentCart.PendingCartUpdates[itemId].quantity == initialQuantity) {
        CurrentCart.PendingCartUpdates.Remove(itemId);
      }
    }
    else {
      CurrentCart.PendingCartUpdates.Add(itemId, new CartItemUpdate(itemId, (ushort)(initialQuantity + 1), cartItem.sku));
    }

    if (OnPendingCartChanges != null) {
      OnPendingCartChanges();
    }
  }

  public CartItem FindCartItem(uint itemId) {
    // Linear scan that returns the first line with a matching itemId, or null when no line
    // matches.
    for (int i = 0; i < CurrentCart.CartItems.Count; i++) {
      var cartItem = CurrentCart.CartItems[i];
      if (cartItem.itemId == itemId) {
        return cartItem;
      }
    }
    return null;
  }

  public CartItem FindCartItem(string sku) {
    // Returns the first cart line with this sku, or null; only confirmed lines are searched, not
    // pending additions.
    for (int i = 0; i < CurrentCart.CartItems.Count; i++) {
      var cartItem = CurrentCart.CartItems[i];
      if (cartItem.sku == sku) {
        return cartItem;
      }
    }
    return null;
  }

  public StoreItem FindStoreItem(string sku) {
    // Searches the last catalog received from the engine, so it returns null until storeUpdated
    // has arrived.
    for (int i = 0; i < CurrentStore.StoreItems.Count; i++) {
      var storeItem = CurrentStore.StoreItems[i];
      if (storeItem.sku == sku) {
        return storeItem;
      }
    }
    return null;
  }

  // Send RequestStoreData message to the engine
  public void RequestStoreData() {
    ToEngineMessage message = new ToEngineMessage();
    message.requestStore = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);

    // Raised right after sending, before the engine answers; the catalog itself arrives later
    // through HandleStoreUpdatedCallback.
    if (OnRequestStoreData != null) {
      OnRequestStoreData();
    }
  }

  // Send RequestCart message to the engine
  public void RequestCart() {
    ToEngineMessage message = new ToEngineMessage();
    message.requestCart = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Only stages the addition locally; nothing is sent until RequestAddMultipeItemsToCart. Repeated
  /// calls for the same sku raise one staged quantity, starting at 1, with itemId 0.
  /// </summary>
  public void AddItemToCart(string sku) {
    if (CurrentCart.PendingCartAdditions.ContainsKey(sku)) {
      CurrentCart.PendingCartAdditions[sku].quantity += 1;
    }
    else {
      CurrentCart.PendingCartAdditions.Add(sku, new CartItemUpdate(0, 1, sku));
    }

    // Appending the sku here fixes where the new line will appear once SortCartList orders the
    // engine's reply.
    if (!CurrentCartOrdering.Contains(sku)) {
      CurrentCartOrdering.Add(sku);
    }


    if (OnRequestAddItemToCart != null) {
      OnRequestAddItemToCart();
    }
  }

  // Send RequestAddMultipleItems message to the engine
  public void RequestAddMultipeItemsToCart() {
    ToEngineMessage message = new ToEngineMessage();
    // Sends every staged addition in a single message; an empty staging map sends an empty array.
    // The map is not cleared here; it is emptied only when a successful cartUpdated reply arrives.
    CartItemUpdate[] cartItems = new CartItemUpdate[CurrentCart.PendingCartAdditions.Count];
    CurrentCart.PendingCartAdditions.Values.CopyTo(cartItems, 0);
    message.addMultipleCartItems = new AddMultipleCartItems(cartItems);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);

    if (OnRequestAddMultipleItemsToCart != null) {
      OnRequestAddMultipleItemsToCart();
    }
  }

  /// <summary>
  /// Counts the confirmed quantity plus the staged addition for the sku. Example: 1 in the cart
  /// plus 1 staged against a maxCount of 2 gives 2 &gt;= 2, which is true. A sku missing from the
  /// catalog has a max of 0, so it always counts as at max.
  /// </summary>
  public bool IsAtMaxNumberOfItems(string sku) {
    int numCartItems = 0;

    // Check item quantity that already exist in the card
    var cartItem = FindCartItem(sku);
    if (cartItem != null) {
      numCartItems += cartItem.quantity;
    }

    // Check pending item quantity
    var pendingCartItems = GetCurrentCart().PendingCartAdditions;
    if (pendingCartItems.ContainsKey(sku)) {
      numCartItems += pendingCartItems[sku].quantity;
    }

    var maxQuantity = GetMaxQuantityAllowedForItem(sku);

    return numCartItems >= maxQuantity;
  }

  public int GetMaxQuantityAllowedForItem(string sku) {
    var storeItem = FindStoreItem(sku);
    // 0 means the sku is not in the loaded catalog.
    if (storeItem == null) {
      return 0;
    }

    return storeItem.maxCount;
  }

  public int GetMaxQuantityAllowedForItem(uint itemId) {
    var item = FindCartItem(itemId);
    // Resolves the line's sku first; the result is 0 when the item is not in the cart or its sku
    // is not in the catalog.
    if (item == null) {
      return 0;
    }

    return GetMaxQuantityAllowedForItem(item.sku);
  }

  public void RequestUpdateCartWithPendingChanges() {
    ToEngineMessage message = new ToEngineMessage();
    // Sends every staged line as an absolute target quantity. As with additions, the staging map
    // is emptied only by a later successful cartUpdated reply.
    CartItemUpdate[] cartItems = new CartItemUpdate[CurrentCart.PendingCartUpdates.Count];
    CurrentCart.PendingCartUpdates.Values.CopyTo(cartItems, 0);

    foreach (var cartItem in cartItems) {
      // A target of 0 removes the line, so its sku is taken out of the local ordering before
      // sending and will not reserve a slot in SortCartList.
      if (cartItem.quantity == 0) {
        var foundCartItem = FindCartItem(cartItem.itemId);
        CurrentCartOrdering.Remove(foundCartItem.sku);
      }
    }

    message.setCartItemQuantity = new SetCartItemQuantity(cartItems);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);

    if (OnRequestSetCartItemQuantity != null) {
      OnRequestSetCartItemQuantity();
    }
  }

  public void RequestOneClickApplePayCheckoutWithItem(string sku) {
    ToEngineMessage message = new ToEngineMessage();
    // Checks out a single sku directly and does not read or change the staged cart edits.
    message.oneClickApplePayCheckout = new OneClickApplePayCheckout(sku);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send RestoreStoreSession message to the engine
  public void RequestRestoreStoreSession() {
    ToEngineMessage message = new ToEngineMessage();
    message.restoreStoreSession = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send EmailCart message to the engine
  public void RequestSendEmail(string email) {
    ToEngineMessage message = new ToEngineMessage();
    message.emailCart = new EmailCart(email);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send ClearCart message to the engine
  public void RequestClearCart() {
    ToEngineMessage message = new ToEngineMessage();
    message.clearCart = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
    // Local ordering and cart are cleared right after sending, without waiting for the engine's
    // reply.
    ClearCartOrdering();
    GetCurrentCart().ClearCart();
  }

  // Send CheckForDeepLinkMessage message to the engine
  public void CheckForDeepLinkMessage() {
    ToEngineMessage message = new ToEngineMessage();
    message.CheckForDeepLinkMessage = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send FetchCartUrl message to the engine
  public void FetchCartUrl() {
    ToEngineMessage message = new ToEngineMessage();
    message.fetchCartUrl = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send RequestFunnelId message to the engine
  public void RequestFunnelId() {
    // Resets the flag so IsDataRequestCompleted reads false until HandleFunnelIdCallback sets it
    // again.
    IsFunnelIdDataRequestCompleted = false;

    ToEngineMessage message = new ToEngineMessage();
    message.requestFunnelId = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send StartApplePay message to the engine
  public void StartApplePay() {
    ToEngineMessage message = new ToEngineMessage();
    message.startApplePay = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send RequestPaymentCapabilities message to the engine
  public void RequestPaymentCapabilities() {
    // Resets the flag so IsDataRequestCompleted reads false until
    // HandlePaymentCapabilitiesCallback sets it again.
    IsRequestPaymentDataRequestCompleted = false;

    ToEngineMessage message = new ToEngineMessage();
    message.requestPaymentCapabilities = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send RequestVirtualRewards message to the engine
  public void RequestVirtualRewards(string sku) {
    ToEngineMessage message = new ToEngineMessage();
    message.requestVirtualRewardsForSku = new RequestVirtualRewardsForSku(sku);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send WasPurchaseMade message to the engine
  public void RequestWasPurchaseMade() {
    ToEngineMessage message = new ToEngineMessage();
    message.wasPurchaseMade = new CLAD.Void();
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Send RequestPollVRS message to the engine
  public void RequestPollVRS(bool specificGuid, string guid) {
    ToEngineMessage message = new ToEngineMessage();
    // Passes both arguments through unchanged to the engine message.
    message.requestPollVRS = new RequestPollVRS(specificGuid, guid);
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  // Parse the callback received from the engine
  public void ParseStoreUpdatedCallback(StoreUpdated storeUpdated) {
    // Replaces the whole catalog with a new list built from the reply's array. This happens
    // whatever storeUpdated.success says; the flag only goes to OnStoreDataUpdated.
    CurrentStore.StoreItems = new List<StoreItem>(storeUpdated.storeItems);
  }

  private void ParseCartUpdatedCallback(CartUpdated cartUpdated) {
    // A failed reply leaves the cart lines and both staging maps untouched, so staged edits stay
    // in place. Because of this early return, LastUpdateSuccess is only ever written as true here.
    if (!cartUpdated.success) {
      return;
    }

    // The engine's list replaces everything local, so staged additions and updates are dropped
    // along with the old lines.
    CurrentCart.ClearCart();
    CurrentCart.ClearCartPendingUpdates();
    CurrentCart.ClearCartPendingAdditions();

    CurrentCart.CartItems = SortCartList(cartUpdated.cartItems);

    CurrentCart.LastUpdateSuccess = cartUpdated.success;
    CurrentCart.LastUpdateErrorMessage = cartUpdated.errorMessage;
    CurrentCart.SubTotal = cartUpdated.subtotal;
  }

  /// <summary>
  /// Rebuilds the line list in CurrentCartOrdering order. SKUs the engine returns that are new
  /// locally are appended to the ordering first, so every engine line is kept. Example: ordering
  /// [A, B, C] and engine lines [A, D] appends D, giving CartItems [A, D].
  /// </summary>
  private List<CartItem> SortCartList(CartItem[] cartItems) {
    var sortedCartItems = new List<CartItem>();
    foreach (var cartItem in cartItems) {
      if (!CurrentCartOrdering.Contains(cartItem.sku)) {
        CurrentCartOrdering.Add(cartItem.sku);
      }
    }

    // The outer loop walks the ordering and the inner loop keeps every match. Duplicate skus in
    // the reply are therefore all kept, while ordering entries absent from the reply add nothing
    // but stay in CurrentCartOrdering.
    foreach (var sku in CurrentCartOrdering) {
      for (int i = 0; i < cartItems.Length; i++) {
        var jCartItem = cartItems[i];
        if (jCartItem.sku == sku) {
          sortedCartItems.Add(jCartItem);
        }
      }
    }

    return sortedCartItems;
  }

  // Event that is fired when the store has been updated
  private void HandleStoreUpdatedCallback(FromEngineMessage message) {
    StoreUpdated storeUpdated = message.storeUpdated;
    ParseStoreUpdatedCallback(storeUpdated);

    // The store is parsed before logging and before the event, so subscribers already see the new
    // catalog.
    DAS.Debug("StoreBehaviour::HandleStoreUpdatedCallback", "Updated store is: " + GetCurrentStore().ToString());

    if (OnStoreDataUpdated != null) {
      OnStoreDataUpdated(storeUpdated.success, storeUpdated.errorMessage);
    }
  }

  // Event that is fired when the cart has been updated
  private void HandleCartUpdatedCallback(FromEngineMessage message) {
    CartUpdated cartUpdated = message.cartUpdated;
    // Parsing runs before the event, so on success subscribers read the rebuilt cart through
    // GetCurrentCart.
    ParseCartUpdatedCallback(cartUpdated);

    DAS.Debug("StoreBehaviour::HandleCartUpdatedCallback", "Updated cart has: " +
      GetCurrentCart().GetNumberItemsInCartWithPendingAdditions() +
      " items: " + GetCurrentCart().ToString());

    if (OnCartDataUpdated != null) {
      OnCartDataUpdated(cartUpdated.success, (int)cartUpdated.errorCode, cartUpdated.errorMessage);
    }
  }

  // Event that is fired when the email cart callback has been executed
  private void HandleEmailCartCallback(FromEngineMessage message) {
    // Only logs and forwards the result; no cart state changes.
    EmailCartCallback emailCartCallback = message.emailCartCallback;

    DAS.Info("StoreBehaviour::HandleEmailCartCallback", "Email cart callback: " + emailCartCallback.success + " "
      + emailCartCallback.errorMessage + " " + emailCartCallback.errorCode);

    if (OnEmailCartUpdated != null) {
      OnEmailCartUpdated(emailCartCallback.success, (int)emailCartCallback.errorCode, emailCartCallback.errorMessage);
    }
  }

  // Event that is fired when a deep link arrives in the test scene
  private void HandleTestDeepLinkReceived(FromEngineMessage message) {
    // The reply's deepLinkMessage string is forwarded unchanged as the guid.
    TestDeepLinkReceived deepLink = message.testDeepLinkReceived;

    if (OnDeepLinkGuidAvailable != null) {
      OnDeepLinkGuidAvailable(deepLink.deepLinkMessage);
    }
  }

  // Event that is fired when the fetch cart url callback has for showing the link to the cart is complete
  private void HandleFetchCartUrlCallback(FromEngineMessage message) {
    FetchCartUrlCallback callback = message.fetchCartUrlCallback;

    // The url is stored even when the callback reports failure; subscribers decide what to do from
    // the success flag.
    CurrentCart.Url = callback.url;

    // false or true, display the card url or play the default flow
    if (OnFetchCartUrlComplete != null) {
      OnFetchCartUrlComplete(callback.success, callback.errorMessage);
    }
  }

  /// <summary>
  /// Route to complete the purchase flow starting at the destination
  /// given by the callback messaje
  /// </summary>
  private void HandleFunnelIdCallback(FromEngineMessage message) {
    // Completes half of IsDataRequestCompleted; the payment capabilities reply completes the other
    // half.
    FunnelId = message.funnelIdUpdated.funnelId;
    IsFunnelIdDataRequestCompleted = true;
  }

  private void HandlePaymentCapabilitiesCallback(FromEngineMessage message) {
    // Fixes the value that ShouldShowApplePay relies on and completes the second half of
    // IsDataRequestCompleted.
    IsApplePaySupported = message.paymentCapabilitiesCallback.isApplePaySupported;
    IsRequestPaymentDataRequestCompleted = true;
  }

  private void HandleApplePayCompletedCallback(FromEngineMessage message) {
    ApplePayCompletedCallback callback = message.applePayCompletedCallback;

    if (OnApplePayCompleted != null) {
      // errorCode is cast to int so it can be matched against the APPLE_PAY_* constants above.
      OnApplePayCompleted(callback.success, (int)callback.errorCode, callback.errorMessage);
    }
  }

  private void HandleVirtualRewardsForSkuCallback(FromEngineMessage message) {
    VirtualRewardsForSkuCallback callback = message.virtualRewardsForSkuCallback;

    if (OnVirtualRewardsAvailable != null) {
      // The sku and the reward array are passed through as received.
      OnVirtualRewardsAvailable(callback.sku, callback.rewards);
    }
  }

  private void HandleDidUserMakePurchaseCallback(FromEngineMessage message) {
    if (OnDidUserMakePurchaseCallback != null) {
      // Forwards only the didMakePurchase flag from the reply.
      OnDidUserMakePurchaseCallback(message.didUserMakePurchaseCallback.didMakePurchase);
    }
  }

  private void HandleVirtualRewardsAlreadyRedeemedCallback(FromEngineMessage message) {
    if (OnVirtualrewardsAlreadyRedeemedCallback != null) {
      // Carries no data; subscribers learn only that the engine sent this reply.
      OnVirtualrewardsAlreadyRedeemedCallback();
    }
  }

  public void FakeBuyVirtualSku(string sku) {
    ToEngineMessage message = new ToEngineMessage();
    // Wraps the single sku in a one-element array for the FakeBuySku message.
    message.fakeBuySku = new FakeBuySku(new string[] { sku });
    ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
  }

  /// <summary>
  /// Maps a tab index to its category. Example: 2 gives StoreCategoryBundles; any index above 4
  /// falls to default and returns StoreCategoryUnknown.
  /// </summary>
  public StoreCategory GetCategoryForIndex(uint index) {
    StoreCategory category = StoreCategory.StoreCategoryUnknown;
    switch (index) {
    case StoreService.STORE_TAB_CARS_DISPLAY_ORDER:
      category = StoreCategory.StoreCategoryExpansionCars;
      break;
    case StoreService.STORE_TAB_TRACKS_DISPLAY_ORDER:
      category = StoreCategory.StoreCategoryTracks;
      break;
    case StoreService.STORE_TAB_SPECIALS_DISPLAY_ORDER:
      category = StoreCategory.StoreCategoryBundles;
      break;
    case StoreService.STORE_TAB_ACCESSORIES_DISPLAY_ORDER:
      category = StoreCategory.StoreCategoryAccessories;
      break;
    case StoreService.STORE_TAB_COZMO_DISPLAY_ORDER:
      category = StoreCategory.StoreCategoryCozmo;
      break;
    default:
      break;
    }

    return category;
  }

  /// <summary>
  /// Both flags start false, and each Request method resets its own. This becomes true only after
  /// both RequestFunnelId and RequestPaymentCapabilities have been answered since they were last
  /// called.
  /// </summary>
  public bool IsDataRequestCompleted { get { return this.IsFunnelIdDataRequestCompleted && this.IsRequestPaymentDataRequestCompleted; } }

  /// <summary>
  /// Starts empty so GetFunnelId never returns null before the engine has replied.
  /// </summary>
  private string FunnelId = string.Empty;

  // Client side version of current store data
  private StoreData CurrentStore;

  // Client side version of current cart data
  private CartData CurrentCart;

  private bool IsFunnelIdDataRequestCompleted = false;
  private bool IsRequestPaymentDataRequestCompleted = false;

  /// <summary>
  /// Skus in display order. AddItemToCart and SortCartList append to it; a pending update with
  /// target 0 and RequestClearCart remove from it.
  /// </summary>
  private List<string> CurrentCartOrdering;
}
