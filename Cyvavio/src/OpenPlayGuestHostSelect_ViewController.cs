/*
 * Lets the player host or join an open-play lobby, with each button performing its own segue. On
 * load it can also show an open-play onboarding overlay, but only when three checks pass: the
 * onboarding director is not past the final rank or mission, open play has not been visited this
 * session, and the stored visit count is below 2. A stored count of 0 shows the intro prefab and 1
 * shows the reprise, after which the count is incremented and saved.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

using Cyvavio;

public class OpenPlayGuestHostSelect_ViewController : ViewController
{
    private const string OPEN_PLAY_VISIT_KEY = "";

    [SerializeField]
    private OverdriveButton _HostButton;
    [SerializeField]
    private OverdriveButton _ClientButton;
    private Lobby _Lobby;

    protected override void OnLoad()
    {
        base.OnLoad();

        _HostButton.onClick.AddListener(HostLobbyPush);
        _ClientButton.onClick.AddListener(ClientLobbyPush);

        // Make sure we havent seen the onboarding for open play already.
        if (SceneDirector.Instance.OnboardingDirector.IsPastFinalRankOrFinalMission() == false && 
            SceneDirector.Instance.OnboardingDirector.OpenPlayVisited == false &&
            (CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount,0) < 2))
        {
            // The session flag stops later loads in this session from queuing the overlay again.
            // The saved count limits it to two showings: count 0 shows the intro and stores 1,
            // count 1 shows the reprise and stores 2, and after that the check fails.
            int visits = CyvavioPrefs.GetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount,0);
            // Make sure to skip queuing another onboarding for this session.
            SceneDirector.Instance.OnboardingDirector.OpenPlayVisited = true;

            OpenPlayOnboardingVisit(visits);

            visits++;
            CyvavioPrefs.SetInt(CyvavioPrefs.Prefs.OpenPlayVisitCount, visits);
            CyvavioPrefs.Save();
        }
    }

    private void OpenPlayOnboardingVisit( int visitNumber)
    {
        // A visit number other than 0 or 1 shows nothing; the caller only passes 0 or 1.
        if( visitNumber == 0)
        {
            //Load our view controller
            GameObject vc_object = PrefabLoader.Instance.InstantiatePrefab("OpenPlayOnboarding_VC_OD");
            ViewController vc_controller = vc_object.GetComponent<ViewController>();
            View myView = vc_controller.View;

            //Assign the view controller to our overlay view
            SceneDirector.Instance.OverlayViewLayer = myView;
        }
        else if ( visitNumber == 1 )
        {
            GameObject vc_object = PrefabLoader.Instance.InstantiatePrefab("OpenPlayOnboardingReprise_VC_OD");
            ViewController vc_controller = vc_object.GetComponent<ViewController>();
            View myView = vc_controller.View;

            //Assign the view controller to our overlay view
            SceneDirector.Instance.OverlayViewLayer = myView;
        }
    }

    private void HostLobbyPush()
    {
        PerformSegueWithIdentifier("Host_Push");
    }

    private void ClientLobbyPush()
    {
        PerformSegueWithIdentifier("Client_Push");
    }
}
