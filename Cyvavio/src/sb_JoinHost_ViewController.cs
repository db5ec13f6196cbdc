/*
 * A screen with two buttons whose listeners are attached on transition in: Join segues to "join"
 * and Host segues to "imf_playmode".
 */
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine.UI;

public class sb_JoinHost_ViewController : OverdriveViewController {
    [UnityEngine.SerializeField]
    private OverdriveButton _JoinButton;

    [UnityEngine.SerializeField]
    private OverdriveButton _HostButton;

    protected override void WillTransitionIn() {
        _JoinButton.onClick.AddListener(DidClickJoinButton);
        _HostButton.onClick.AddListener(DidClickHostButton);
    }

    private void DidClickJoinButton() {
        NavigationController.Segue("join");
    }

    private void DidClickHostButton() {
        NavigationController.Segue("imf_playmode");
    }
}
