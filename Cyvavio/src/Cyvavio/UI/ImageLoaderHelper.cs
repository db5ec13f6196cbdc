namespace Cyvavio.UI
{
  /// <summary>
  /// Resource keys for item images. Detail images (targeting icons, gesture schematics, the coins
  /// and upgrade placeholders) live under "ItemDetailImages/", the folder the other screens name
  /// directly; an item's own image is its ImageName there. Like GameUpgradeGen2's key, the size
  /// does not change the key.
  /// </summary>
  public static class ImageLoaderHelper
  {
    private const string ITEM_DETAIL_IMAGE_FOLDER = "ItemDetailImages/";

    public static string GetItemImageResourceKey(GameItem item, ItemImageSize size)
    {
      return GetItemDetailImageResourceKey(item.ImageName);
    }

    public static string GetItemDetailImageResourceKey(string imageName)
    {
      return ITEM_DETAIL_IMAGE_FOLDER + imageName;
    }
  }
}
