/*
 * Sorts store items into five fixed tabs in this order: expansion cars, tracks, promotions,
 * accessories and StoreCategoryCozmo. Bundles and promotions share the promotions tab. The
 * tab-name list, the per-tab item lists, the per-tab sale flags and GetCategoryIndex all use that
 * same order, so their indexes line up. GetStoreItemsByCategory leaves items of any other category
 * out of every tab.
 */
using System.Text;
using System.Collections.Generic;
using Cyvavio.DriveEngine.ExternalInterface;

public class StoreData {

  public List<StoreItem> StoreItems;

  public StoreData() {
    StoreItems = new List<StoreItem>();
  }

  public bool IsEmpty() {
    return StoreItems.Count == 0;
  }

  /// <summary>
  /// Always returns five entries, and a tab with no items keeps a null name. Each slot takes the
  /// categoryString of the last matching item. If both bundles and promotions exist, whichever
  /// comes last in StoreItems names slot 2.
  /// </summary>
  public List<string> GetStoreItemCategories() {
    List<string> categories = new List<string>();
    string[] genericCategoryArray = new string[5];
    for (int i = 0; i < StoreItems.Count; ++i) {
      switch (StoreItems[i].category) {
      case StoreCategory.StoreCategoryAccessories:
        genericCategoryArray[3] = StoreItems[i].categoryString;
        break;
      case StoreCategory.StoreCategoryBundles:
      case StoreCategory.StoreCategoryPromotions:
        genericCategoryArray[2] = StoreItems[i].categoryString;
        break;
      case StoreCategory.StoreCategoryExpansionCars:
        genericCategoryArray[0] = StoreItems[i].categoryString;
        break;
      case StoreCategory.StoreCategoryTracks:
        genericCategoryArray[1] = StoreItems[i].categoryString;
        break;
      case StoreCategory.StoreCategoryCozmo:
        genericCategoryArray[4] = StoreItems[i].categoryString;
        break;
      }
    }
    categories.AddRange(genericCategoryArray);

    return categories;
  }

  /// <summary>
  /// Gives one flag per tab, in tab order. A flag is true when any item in that tab is on sale,
  /// e.g. one discounted track sets index 1.
  /// </summary>
  public List<bool> GetShouldShowBannerForTabList() {
    List<bool> showBanner = new List<bool>();
    List<List<StoreItem>> itemsByCategory = GetStoreItemsByCategory();
    for (int i = 0; i < itemsByCategory.Count; ++i) {
      showBanner.Add(IsSaleOccuring(itemsByCategory[i]));
    }

    return showBanner;
  }

  /// <summary>
  /// The five lists are added to the result before they are filled. The locals refer to the same
  /// lists, so the result still receives the items.
  /// </summary>
  public List<List<StoreItem>> GetStoreItemsByCategory() {
    List<List<StoreItem>> categoryArrays = new List<List<StoreItem>>();

    List<StoreItem> expansionCarCategory = new List<StoreItem>();
    List<StoreItem> trackCategory = new List<StoreItem>();
    List<StoreItem> promotionCategory = new List<StoreItem>();
    List<StoreItem> accessoryCategory = new List<StoreItem>();
    List<StoreItem> cozmoCategory = new List<StoreItem>();

    categoryArrays.Add(expansionCarCategory);
    categoryArrays.Add(trackCategory);
    categoryArrays.Add(promotionCategory);
    categoryArrays.Add(accessoryCategory);
    categoryArrays.Add(cozmoCategory);

    for (int i = 0; i < StoreItems.Count; ++i) {
      StoreItem item = StoreItems[i];
      switch (item.category) {
      case StoreCategory.StoreCategoryAccessories:
        accessoryCategory.Add(item);
        break;
      case StoreCategory.StoreCategoryBundles:
        promotionCategory.Add(item);
        break;
      case StoreCategory.StoreCategoryPromotions:
        promotionCategory.Add(item);
        break;
      case StoreCategory.StoreCategoryExpansionCars:
        expansionCarCategory.Add(item);
        break;
      case StoreCategory.StoreCategoryTracks:
        trackCategory.Add(item);
        break;
      case StoreCategory.StoreCategoryCozmo:
        cozmoCategory.Add(item);
        break;
      }
    }
    return categoryArrays;
  }

  /// <summary>
  /// Starts at 2, so a category not listed here falls back to the promotions tab index.
  /// </summary>
  public uint GetCategoryIndex(StoreCategory category) {
    uint index = 2;
    switch(category) {
      case StoreCategory.StoreCategoryAccessories:
        index = 3;
        break;
      case StoreCategory.StoreCategoryBundles:
        index = 2;
        break;
      case StoreCategory.StoreCategoryPromotions:
        index = 2;
        break;
      case StoreCategory.StoreCategoryExpansionCars:
        index = 0;
        break;
      case StoreCategory.StoreCategoryTracks:
        index = 1;
        break;
      case StoreCategory.StoreCategoryCozmo:
        index = 4;
        break;
    }
    return index;
  }

  /// <summary>
  /// Stops at the first item on sale. An empty list gives false.
  /// </summary>
  public bool IsSaleOccuring(List<StoreItem> items) {
    foreach (StoreItem item in items) {
      if (item.onSale) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Writes one line per item with its name, category name and regular price.
  /// </summary>
  public override string ToString() {
    StringBuilder stringBuilder = new StringBuilder();
    foreach (StoreItem item in StoreItems) {
      stringBuilder.Append("Item: " + item.name);
      stringBuilder.Append("CategoryString: " + item.categoryString);
      stringBuilder.Append("Price: " + item.regularPrice);
      stringBuilder.AppendLine();
    }
    return stringBuilder.ToString();
  }
}
