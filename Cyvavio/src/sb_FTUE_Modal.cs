/*
 * Shows a configurable first-time modal. Its visible parts depend on the state in the data given
 * to InitializeWithData. Each build first hides the container and the optional parts. It then
 * switches on the pieces for the chosen layout and fills in the localized title and description.
 * Button clicks, hooked up in WillTransitionIn, are forwarded to public delegate fields. The close
 * button passes this controller to the dismiss delegate and then asks NavigationController to
 * dismiss the modal.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using Cyvavio.Core.Utilities;

public class sb_FTUE_Modal : ViewController {
    public delegate void DismissFTUEModal(sb_FTUE_Modal vc);
    public delegate void ButtonOnePressed();
    public delegate void ButtonTwoPressed();
    public delegate void BannerPressed();

    /// <summary>
    /// Callers assign these fields. Each handler checks for null before invoking, so an unassigned
    /// field makes that click do nothing.
    /// </summary>
    public DismissFTUEModal OnDismissFTUEModalEvent;
    public ButtonOnePressed OnButtonOnePressedEvent;
    public ButtonTwoPressed OnButtonTwoPressedEvent;
    public BannerPressed OnBannerPressedEvent;

    [SerializeField] private OverdriveText _TitleText;
    [SerializeField] private OverdriveText _DescriptionText;
    [SerializeField] private OverdriveImage _ModalImage;
    [SerializeField] private GameObject _ModalImageContainer;
    [SerializeField] private GameObject _ModalHelpContainer;
    [SerializeField] private OverdriveText _ButtonOneText;
    [SerializeField] private OverdriveText _ButtonTwoText;
    [SerializeField] private OverdriveButton _ButtonOne;
    [SerializeField] private OverdriveButton _ButtonTwo;
    [SerializeField] private OverdriveButton _BannerButton;
    [SerializeField] private OverdriveButton _CloseButton;
    [SerializeField] private GameObject _ModalContainer;

    /// <summary>
    /// Holds the data from the last InitializeWithData call. The title, description and button-text
    /// setters read it, so it must be set before any layout other than Empty is built.
    /// </summary>
    private FTUEModalData _ModalData;

    protected override void WillTransitionIn() {
        base.WillTransitionIn();

        // Clicks reach the handlers below only once the view begins transitioning in.
        _ButtonOne.onClick.AddListener(ButtonOneHandler);
        _ButtonTwo.onClick.AddListener(ButtonTwoHandler);
        _BannerButton.onClick.AddListener(BannerButtonHandler);
        _CloseButton.onClick.AddListener(CloseButtonHandler);
    }

    /// <summary>
    /// Stores the data before building, because the layout setups read _ModalData rather than the
    /// argument.
    /// </summary>
    public void InitializeWithData(FTUEModalData data) {
        _ModalData = data;
        SetFTUEModalState(data.State);
    }

    private void SetFTUEModalState(FTUEModalState state) {
        // Resetting first means each layout only switches on its own parts. For example, going
        // from TwoButtonBanner to OneButton hides the banner and help container left over from
        // before.
        SetupEmptyState();
        switch (state) {
            case FTUEModalState.OneButton:
                SetupOneButtonState();
                break;
            case FTUEModalState.TwoButton:
                SetupTwoButtonState();
                break;
            case FTUEModalState.TwoButtonBanner:
                SetupTwoButtonBannerState();
                break;
            case FTUEModalState.TwoButtonImage:
                SetupTwoButtonImageState();
                break;
            // Empty and any unlisted state end in the reset, leaving the whole modal container
            // hidden.
            case FTUEModalState.Empty:
            default:
                SetupEmptyState();
                break;
        }
    }

    private void SetTitleAndDescription() {
        // Title and Description are passed through Localization.Get, while the button labels are
        // assigned as given.
        _TitleText.text = Localization.Get(_ModalData.Title);
        _DescriptionText.text = Localization.Get(_ModalData.Description);
    }

    #region State Setups
    private void SetupEmptyState() {
        _ModalContainer.SetActive(false);
        _ButtonOne.gameObject.SetActive(false);
        _ButtonTwo.gameObject.SetActive(false);
        _ModalImage.gameObject.SetActive(false);
        _ModalHelpContainer.SetActive(false);
        _DescriptionText.gameObject.SetActive(false);
        _BannerButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows button one and the description only. Button one's label is not assigned here, so it
    /// keeps whatever text it already had.
    /// </summary>
    private void SetupOneButtonState() {
        SetTitleAndDescription();
        _ButtonOne.gameObject.SetActive(true);
        _DescriptionText.gameObject.SetActive(true);
        _ModalContainer.SetActive(true);
    }

    private void SetupTwoButtonState() {
        SetTitleAndDescription();
        _ButtonOne.gameObject.SetActive(true);
        _ButtonOneText.text = _ModalData.ButtonOneText;
        _ButtonTwo.gameObject.SetActive(true);
        _ButtonTwoText.text = _ModalData.ButtonTwoText;
        _DescriptionText.gameObject.SetActive(true);
        _ModalContainer.SetActive(true);
    }

    /// <summary>
    /// Same as the two-button layout, but it also activates the modal image object.
    /// </summary>
    private void SetupTwoButtonImageState() {
        SetTitleAndDescription();
        _ButtonOne.gameObject.SetActive(true);
        _ButtonOneText.text = _ModalData.ButtonOneText;
        _ButtonTwo.gameObject.SetActive(true);
        _ButtonTwoText.text = _ModalData.ButtonTwoText;
        _ModalImage.gameObject.SetActive(true);
        _DescriptionText.gameObject.SetActive(true);
        _ModalContainer.SetActive(true);
    }

    /// <summary>
    /// Shows the banner and help container in place of the description. The description text is
    /// still set, but it stays hidden from the reset.
    /// </summary>
    private void SetupTwoButtonBannerState() {
        SetTitleAndDescription();
        _ButtonOne.gameObject.SetActive(true);
        _ButtonOneText.text = _ModalData.ButtonOneText;
        _ButtonTwo.gameObject.SetActive(true);
        _ButtonTwoText.text = _ModalData.ButtonTwoText;
        _BannerButton.gameObject.SetActive(true);
        _ModalHelpContainer.SetActive(true);
        _ModalContainer.SetActive(true);
    }
    #endregion

    #region EventHandlers
    private void ButtonOneHandler() {
        if (OnButtonOnePressedEvent != null) {
            OnButtonOnePressedEvent();
        }
    }

    private void ButtonTwoHandler() {
        if (OnButtonTwoPressedEvent != null) {
            OnButtonTwoPressedEvent();
        }
    }

    private void BannerButtonHandler() {
        if (OnBannerPressedEvent != null) {
            OnBannerPressedEvent();
        }
    }

    /// <summary>
    /// The modal is dismissed only when a dismiss delegate is assigned, and only after that
    /// delegate has received this controller.
    /// </summary>
    private void CloseButtonHandler() {
        if (OnDismissFTUEModalEvent != null) {
            OnDismissFTUEModalEvent(this);
            NavigationController.DismissModal();
        }
    }
    #endregion
}
