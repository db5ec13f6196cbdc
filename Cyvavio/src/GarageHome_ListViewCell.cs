/*
 * A list cell that shows one vehicle: its image, either a name banner sprite or, when no banner
 * resource exists, the upper-cased name as text, a bubble with the count of new upgrades, and a
 * highlight overlay. Whoever fills the cell sets and reads the public ModelId, select button and
 * level view.
 */
using Cyvavio.Core.UI;
using UnityEngine;
using UnityEngine.UI;

public class GarageHome_ListViewCell : ListViewCell {

    [SerializeField]
    private OverdriveImage _VehicleImage;

    [SerializeField]
    private Text _VehicleNameText;

    [SerializeField]
    private OverdriveImage _NewUpgradeBubble;

    [SerializeField]
    private Text _NewUpgradeCount;

    [SerializeField]
    private OverdriveImage _NameBanner;

    [SerializeField]
    private OverdriveImage _VehicleHighlight;

    public CanvasGroup canvasGroup;

    public Button SelectButton;

    public byte ModelId;
    public VehicleLevelView VehicleLevelViewScript;

    public bool HighlightActive {
        get {
            return _VehicleHighlight.IsActive();
        }
        set {
            _VehicleHighlight.gameObject.SetActive( value );
        }
    }

    /// <summary>
    /// Write-only. The text always shows the number, including 0, but the bubble is shown only for
    /// counts above zero, so 0 or a negative count hides it.
    /// </summary>
    public int NewUpgradeCount {
        set {
            _NewUpgradeCount.text = value.ToString();
            _NewUpgradeBubble.gameObject.SetActive( value > 0 );
        }
    }

    public void SetVehicleNameAndImage( string name, string resourceKey ) {
        // show vehicle name if the banner image does not exist
        _VehicleNameText.text = name.ToUpper();
        // The banner sprite is used only when its key resolves in the resource cache; otherwise
        // the plain text label is shown instead.
        if ( ResourceCache.sInstance.DoesResourceObjectExist( resourceKey ) ) {
            _VehicleNameText.gameObject.SetActive( false );
            _NameBanner.SetSpriteFromKey( resourceKey );
        }
        else {
            _VehicleNameText.gameObject.SetActive( true );
            _VehicleNameText.text = name.ToUpper();
        }
    }

    public void SetVehicleImage( string resourceKey ) {
        _VehicleImage.SetSpriteFromKey( resourceKey );
    }
}
