using UnityEngine;
using Cyvavio.UI;

public class AccountCreationOverlay_ViewController : Overlay_ViewController
{
    [SerializeField]
    private OverdriveButton _CreateAccountButton;

    [SerializeField]
    private OverdriveButton _NotNowButton;

    // True by default, this value will become false if the user selects some sort of button
    // that results in the dismissal of the overlay without some sort of navigation.
    private bool _AccountDismissal = true;

    protected override void ViewDidLoad()
    {
        base.ViewDidLoad();

        _NotNowButton.onClick.AddListener(OnNotNowButtonPressed);
    }

    /// <summary>
    /// Any dismissal navigates to account creation unless the "Not Now" path has cleared
    /// _AccountDismissal first.
    /// </summary>
    public override void DismissSelf()
    {
        base.DismissSelf();
        if (_AccountDismissal)
        {
            DismissWithNavigation();
        }
    }

    private void DismissWithNavigation()
    {
        var currentView = SceneDirector.Instance.CurrentVisibleView;
        currentView.PerformSegueWithIdentifier("Push_AccountCreation");
    }

    private void OnNotNowButtonPressed()
    {
        // This is cleared before DismissSelf so the overridden dismissal skips the
        // account-creation segue.
        _AccountDismissal = false;
        DismissSelf();
    }
}
