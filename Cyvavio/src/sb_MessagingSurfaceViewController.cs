/*
 * Shows a game tip with a dismiss button that appears only after a delay and leads to the results
 * screen. Before the transition in, InitializeView wires the dismiss button, hides it and starts a
 * countdown coroutine using the dismiss delay from GameTipsJSONData.CurrentData. After the
 * transition completes, ShowGameTip picks a tip, loads its prefab by name and stretches it over
 * the content container. Once the countdown ends the button becomes visible, and pressing it
 * segues to "results".
 */
using System.Collections;
using Cyvavio;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.UI;
using UnityEngine;

public class sb_MessagingSurfaceViewController : ViewController
{
    [SerializeField]
    private GameObject _ContentContainer;

    [SerializeField]
    private OverdriveButton _DismissButton;

    private GameTip _CurrentGameTip;

    protected override void WillTransitionIn()
    {
        base.WillTransitionIn();
        // Runs before the view animates in, so the dismiss button is already hidden while the
        // transition plays.
        InitializeView();
    }

    protected override void DidTransitionIn()
    {
        base.DidTransitionIn();
        // The tip prefab is built only after the transition has finished.
        ShowGameTip();
    }

    public void InitializeView()
    {
        DAS.Debug("MessagingSurface_VC", "Initializing View");

        _DismissButton.onClick.AddListener(OnDismissButtonPressed);
        _DismissButton.gameObject.SetActive(false);

        // The coroutine is started by its string name, and the delay value is passed as its float
        // argument.
        StartCoroutine("DelayButtonAvalibility", GameTipsJSONData.CurrentData.DismissDelay);
    }

    private void ShowGameTip()
    {
        // 1) check if the current data has a specific mission tip with the current mission name
        if (GameTipsJSONData.CurrentData.HasMissionSpecificTip() && ApplicationServices.CampaignService.IsCampaignGame && ApplicationServices.CampaignService.CurrentCampaign.CurrentMission != null)
        {
            // A mission-specific tip is used only when the data has one, the game is a campaign
            // game and a current mission exists; all three must hold.
            _CurrentGameTip = GameTipsJSONData.CurrentData.GetCurrentMissionTip();
        }
        else // 2) no alternate tip found, show alternate tip from the alternate tip list
        {
            _CurrentGameTip = GameTipsJSONData.CurrentData.GetAlternateTip();
        }

        // get , instantiate, and add prefab to UI parent
        GameObject prefab = ResourceCache.sInstance.LoadAsset<GameObject>("uiprefabs/" + _CurrentGameTip.PrefabName);
        // Parenting after Instantiate keeps the prefab's world scale, so localScale is reset to
        // one just after.
        GameObject tipPrefab = Instantiate(prefab);
        tipPrefab.transform.SetParent(_ContentContainer.transform);
        tipPrefab.transform.localScale = Vector3.one;

        // (0,0,0,0) for (x,y,width,height max bounding rect size)
        var rectTransform = tipPrefab.GetComponent<RectTransform>();
        // Anchors at the container's corners with zero offsets make the tip fill the container
        // exactly.
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.offsetMax = Vector2.zero;
    }

    private IEnumerator DelayButtonAvalibility(float time)
    {
        // Counts down in whole seconds, so a fractional delay rounds up: 2.5 waits 3 seconds (2.5,
        // 1.5, 0.5, then -0.5 ends the loop), and a delay of zero or less shows the button at
        // once.
        while (time > 0)
        {
            yield return new WaitForSeconds(1);
            time--;
        }
        _DismissButton.gameObject.SetActive(true);
    }

    private void OnDismissButtonPressed()
    {
        NavigationController.Segue("results");
    }

}
