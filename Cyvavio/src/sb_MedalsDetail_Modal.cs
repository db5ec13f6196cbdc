/*
 * Modal detail view for one medal: whoever presents it fills the image, title, description and XP
 * text through its setters, and the exit button dismisses it through the navigation controller.
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using UnityEngine;
using UnityEngine.UI;

public class sb_MedalsDetail_Modal : ViewController
{
    [SerializeField]
    private OverdriveButton _ExitButton;

    [SerializeField]
    private OverdriveImage _MedalImage;

    [SerializeField]
    private Text _MedalTitle;

    [SerializeField]
    private Text _MedalDesc;

    [SerializeField]
    private Text _MedalXPCount;

    protected override void WillTransitionIn()
    {
        _ExitButton.onClick.AddListener(CloseView);
    }

    // sb_MedalsDetail_Modal unique methods

    private void CloseView()
    {
        this.NavigationController.DismissModal();
    }

    public void SetMedalImage(string medalSpriteKey)
    {
        _MedalImage.SetSpriteFromKey(medalSpriteKey);
    }

    public void SetMedalTitle(string title)
    {
        _MedalTitle.text = title;
    }

    public void SetMedalDesc(string desc)
    {
        _MedalDesc.text = desc;
    }

    public void SetXPCount(string xpCount)
    {
        // Prefixes the caller's text, so "50" shows as "XP: 50".
        _MedalXPCount.text = ("XP: " + xpCount);
    }
}
