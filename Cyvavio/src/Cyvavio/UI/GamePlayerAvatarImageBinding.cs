/*
 * On load, instantiates the GamePlayerAvatarCell prefab and hands it to the sibling
 * IPlayerListViewCell with the rig type, name field and reversal flag. It then places the prefab
 * where the placeholder image was and hides that image. The copied transform gives the new cell
 * the image's parent, position, size, anchors and sibling order, so it draws in the same slot and
 * layer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Cyvavio.UI {
  [RequireComponent(typeof(IPlayerListViewCell))]
  public class GamePlayerAvatarImageBinding : BaseBehaviour {

    public OverdriveImage _image;
    public Text _nameField;
    public AvatarPaperDollController.AvatarRigType slotType;
    public bool isReversed;

    protected override void OnLoad() {
      base.OnLoad();

      var holdingComponent = GetComponent<IPlayerListViewCell>();
      RectTransform imageRectT = _image.transform as RectTransform;

      // Instantiate
      var go = PrefabLoader.Instance.InstantiatePrefab("GamePlayerAvatarCell");
      RectTransform rectT = go.transform as RectTransform;

      // Without an IPlayerListViewCell the prefab is still placed, but nothing holds a reference
      // to feed it data.
      if (holdingComponent != null) {
        holdingComponent.Avatar = go.GetComponent<GamePlayerAvatarCell>();
        holdingComponent.Avatar.AvatarRigType = slotType;
        holdingComponent.Avatar.PlayerNameTextField = _nameField;
        holdingComponent.Avatar._IsReversed = isReversed;
      }

      // Setup the paper doll to exactly match the RectTransform of the original image
      rectT.SetParent(imageRectT.parent, false);
      rectT.position = imageRectT.position;
      rectT.rotation = imageRectT.rotation;
      rectT.sizeDelta = imageRectT.sizeDelta;
      rectT.localPosition = imageRectT.localPosition;
      rectT.localScale = imageRectT.localScale;
      rectT.localRotation = imageRectT.localRotation;
      rectT.anchoredPosition = imageRectT.anchoredPosition;
      rectT.anchorMin = imageRectT.anchorMin;
      rectT.anchorMax = imageRectT.anchorMax;
      rectT.SetSiblingIndex(imageRectT.GetSiblingIndex());
      LayoutRebuilder.MarkLayoutForRebuild(rectT);

      _image.gameObject.SetActive(false);
    }
  }
}
