/*
 * Tracks a shopping cart on the client. It holds the items the engine reports, plus pending
 * quantity changes keyed by item id and pending new items keyed by string. The counting methods
 * sum item quantities, either as they stand or as they would be once pending changes or additions
 * are applied. SerializedCartData and its list wrapper copy each item's fields into Serializable
 * classes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;

public class CartData {
  public List<CartItem> CartItems;
  /// <summary>
  /// Keyed by CartItem.itemId. A value's quantity replaces that item's current quantity in
  /// GetNumberItemsInCartWithPendingUpdates.
  /// </summary>
  public Dictionary<uint, CartItemUpdate> PendingCartUpdates { get; private set; }
  /// <summary>
  /// The quantities of these values are added on top of the cart total. The string key is not read
  /// here.
  /// </summary>
  public Dictionary<string, CartItemUpdate> PendingCartAdditions { get; set; }
  public bool LastUpdateSuccess;
  public string LastUpdateErrorMessage;
  public string SubTotal;
  public string Url;

  public CartData() {
    CartItems = new List<CartItem>();
    this.PendingCartUpdates = new Dictionary<uint, CartItemUpdate>();
    PendingCartAdditions = new Dictionary<string, CartItemUpdate>();
  }

  /// <summary>
  /// Only empties the item list. Pending updates and additions have their own clear methods and
  /// stay until those are called.
  /// </summary>
  public void ClearCart() {
    CartItems.Clear();
  }

  public void ClearCartPendingUpdates() {
    PendingCartUpdates.Clear();
  }

  public void ClearCartPendingAdditions() {
    PendingCartAdditions.Clear();
  }

  public override string ToString() {
    StringBuilder stringBuilder = new StringBuilder();
    foreach (CartItem item in CartItems) {
      stringBuilder.Append("Item: " + CartItemToString(item));
    }
    return stringBuilder.ToString();
  }

  public string CartItemToString(CartItem item) {
    StringBuilder stringBuilder = new StringBuilder();
    stringBuilder.Append("Item Id: " + item.itemId);
    stringBuilder.Append(" Sku: " + item.sku );
    stringBuilder.Append(" Name: " + item.name );
    stringBuilder.Append(" Quantity: " + item.quantity );
    stringBuilder.Append(" Price: " + item.formattedPrice );
    stringBuilder.Append(" Currency: " + item.formattedCurrency );
    stringBuilder.Append(" Row Price: " + item.formattedRowPrice );
    stringBuilder.Append(" Row Currency: " + item.formattedRowCurrency );
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Counts units rather than entries, so a cart whose lines all have quantity zero also reads as
  /// empty.
  /// </summary>
  public bool IsEmpty() {
    return GetNumberItemsInCart() == 0;
  }

  /// <summary>
  /// Sums quantities, e.g. two items with quantities 2 and 3 give 5. An empty list gives 0.
  /// </summary>
  public int GetNumberItemsInCart() {
    int numberItems = 0;
    foreach (CartItem item in CartItems) {
      numberItems += item.quantity;
    }
    return numberItems;
  }

  /// <summary>
  /// Example: a cart totalling 5 with one pending addition of quantity 1 gives 6.
  /// </summary>
  public int GetNumberItemsInCartWithPendingAdditions() {
    int numberItems = GetNumberItemsInCart();
    foreach (CartItemUpdate pendingItem in PendingCartAdditions.Values) {
      numberItems += pendingItem.quantity;
    }
    return numberItems;
  }

  /// <summary>
  /// Walks only the current items and uses a pending update's quantity in place of the item's own.
  /// With items of 2 and 3 and an update setting the first to 5, the result is 8. Updates for ids
  /// not in the cart are ignored.
  /// </summary>
  public int GetNumberItemsInCartWithPendingUpdates() {
    int numberItems = 0;
    foreach (CartItem item in CartItems) {
      if (PendingCartUpdates.ContainsKey(item.itemId)) {
        numberItems += PendingCartUpdates[item.itemId].quantity;
      } else {
        numberItems += item.quantity;
      }
    }
    return numberItems;
  }
}

[System.Serializable]
public class SerializedCartData {
  public uint ItemId;
  public string Sku;
  public byte Quantity;
  public string Name;
  public string FormattedPrice;
  public string FormattedCurrency;
  public string FormattedRowPrice;
  public string FormattedRowCurrency;

  public SerializedCartData(CartItem cartItem) {
    this.ItemId = cartItem.itemId;
    this.Sku = cartItem.sku;
    this.Quantity = cartItem.quantity;
    this.Name = cartItem.name;
    this.FormattedPrice = cartItem.formattedPrice;
    this.FormattedCurrency = cartItem.formattedCurrency;
    this.FormattedRowPrice = cartItem.formattedRowPrice;
    this.FormattedRowCurrency = cartItem.formattedRowCurrency;
  }
}

[System.Serializable]
public class SerializedCartDataList {
  /// <summary>
  /// Starts as an empty list rather than null, so items can be added right away.
  /// </summary>
  public List<SerializedCartData> CartDataList = new List<SerializedCartData>();
}
