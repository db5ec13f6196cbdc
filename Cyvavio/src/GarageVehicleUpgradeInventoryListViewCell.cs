/*
 * Fills one cell of the vehicle upgrade grid with an item card and styles it by whether the
 * upgrade is equipped or locked, using the vehicle's skin colors.
 */
using Cyvavio.DriveEngine.ExternalInterface;
using UnityEngine;
using static Cyvavio.ApplicationServices;
using Cyvavio.Models;
using Cyvavio;

public class GarageVehicleUpgradeInventoryListViewCell : Cyvavio.Core.UI.ListViewCell
{
    [SerializeField]
    private  RectTransform _CardContainer;
    [SerializeField]
    private OverdriveImage _LockImage;
    [SerializeField]
    private Color _EquippedColor = Color.white;
    [SerializeField]
    private Color _UnequippedColor = Color.gray;
    private CanvasGroup _CardCanvasGroup;
    public ItemCard_View CardView;

  public void Setup(ItemShopItem item, byte vehicleId, bool IsEquipped = false, bool IsLocked=false)
    {
        // A card already in the container is reinitialized so recycled cells don't stack cards.
        // Otherwise a new card is generated and parented, with its scale reset to one.
        if (_CardContainer.childCount > 0)
        {
            CardView = _CardContainer.GetComponentInChildren<ItemCard_View>();
            CardView.Initialize(item, false, false);
        }
        else
        {
            CardView = ItemCard_View.GenerateCard(item);
            CardView.transform.SetParent(_CardContainer);
            CardView.transform.localScale = Vector3.one;
        }
        bool show_new_badge = false;
        var profile = ApplicationServices.ProfileService.GetLocalProfile();
        // The new badge reads NewItemSet for items and NewUpgradeSet for every other item type.
        if(item.itemType == ItemShopType.Item)
        {
            show_new_badge = profile.NewItemSet.Contains((int)item.itemId);
        }
        else
        {
            show_new_badge = profile.NewUpgradeSet.Contains((int)item.itemId);
        }
        CardView.ShouldShowBadge(show_new_badge);

        Color vsBaseColor = VehicleSkinData.CurrentData.VehicleSkinDataDict[vehicleId].skinBaseColor;
        Color vsHighlight2Color = VehicleSkinData.CurrentData.VehicleSkinDataDict[vehicleId].skinHighlight2;
        // Locked cards lose their shadow and background, take the unequipped tint on the type icon
        // and show the lock. Equipped cards glow and get the equipped frame color and a fully
        // opaque background, while unequipped cards use 0.5 background alpha.
        CardView.ShowShadow(!IsLocked);
        CardView.ShowBackground(!IsLocked);
        CardView.ShowGlow(IsEquipped);        
        CardView.TintItemTypeImage(IsLocked ? _UnequippedColor : vsHighlight2Color);
        CardView.TintFrame(IsEquipped ? _EquippedColor : _UnequippedColor);
        CardView.TintBackground(vsBaseColor, IsEquipped ? 1.0f : 0.5f);

        _LockImage.gameObject.SetActive(IsLocked);
        // The CanvasGroup is looked up on each Setup, and the whole card fades to half alpha when
        // locked.
        _CardCanvasGroup = _CardContainer.GetComponentInChildren<CanvasGroup>();
        if (_CardCanvasGroup != null)
        {
            _CardCanvasGroup.alpha = IsLocked ? 0.5f : 1f;
        }

    }
}
