/*
 * Drives the gamepad lobby screen. On enable it caches the lobby, wires the start, quit and toggle
 * buttons once, and subscribes to base-station messages from GameService, re-raising them through
 * its own OnBsMessageReceived event. Disabling stops coroutines and unsubscribes, so enable and
 * disable must stay paired to avoid duplicate handlers. A slide-in button panel is toggled with a
 * short anchor tween, and its arrow icons flip to show the panel's state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using Tweener = DG.Tweening.Tween;
using DG.Tweening;
using Cyvavio.Bridge;
using static Cyvavio.ApplicationServices;
using ApplicationServices = Cyvavio.ApplicationServices;

public class GamepadSDKVC_OD : Cyvavio.Core.UI.Navigation.ViewController
{
    [SerializeField]
    private Button _QuitButton;
    [SerializeField]
    private Button _StartGameButton;
    [SerializeField]
    private Button _ToggleButton;
    [SerializeField]
    private GameObject[] _ToggleButtonArrows;
    [SerializeField]
    private RectTransform _ButtonPanel;

    /// <summary>
    /// Guards SetupUI so that the listeners are added, and start game is sent, only on the first
    /// enable.
    /// </summary>
    private bool _InitializedUI;
    private const float upRotation = 0;
    private const float downRotation = 180;

    private Lobby _Lobby;
    private bool _ButtonPanelIsShown;

    public event Action<BaseStation.BsMessageContents> OnBsMessageReceived;

    protected override void OnEnable()
    {
        base.OnEnable();
        // The start-button listener reads this field at click time, so it uses the lobby cached by
        // the latest enable.
        _Lobby = Context.Lobby;
        SetupUI();

        RegisterEventCallbacks();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        DAS.Info("GamepadInputVC_OD", "OnDisable");
        StopAllCoroutines();
        UnRegisterEventCallbacks();
    }

    private void SetupUI()
    {
        if (!_InitializedUI)
        {
            DAS.Info("GamepadInputVC_OD", "Send Start Game");
            ApplicationServices.GameService.SendStartGame();
            _StartGameButton.onClick.AddListener(() =>
            {
                _Lobby.StartGame();
            });

            _QuitButton.onClick.AddListener(() =>
            {
                PerformSegueWithIdentifier("Exit_Home_Pop");
            });

            _ToggleButton.onClick.AddListener(ToggleButtonPanel);

            _InitializedUI = true;
        }
    }

    private void SendSDKMessage(BaseStation.SdkMessage sdkMsg)
    {
        // Wraps a single SDK message in a base-station message envelope before sending it.
        BaseStation.BsMessageContents bsMsg = new BaseStation.BsMessageContents();
        bsMsg.sdkMessage = sdkMsg;
        ApplicationServices.GameService.SendBsMessage(bsMsg);
    }

    private void RegisterEventCallbacks()
    {
        ApplicationServices.GameService.OnBsMessageReceived += ReceiveBsMessageEvent;
    }

    private void UnRegisterEventCallbacks()
    {
        ApplicationServices.GameService.OnBsMessageReceived -= ReceiveBsMessageEvent;
    }

    private void ReceiveBsMessageEvent(BaseStation.BsMessageContents msgContents)
    {
        // Forwards only when something has subscribed; a null event means there are no
        // subscribers.
        if (OnBsMessageReceived != null)
        {
            OnBsMessageReceived(msgContents);
        }
    }
    
    private void ToggleButtonPanel()
    {
        if (_ButtonPanelIsShown)
        {
            // Hiding moves the panel's anchored position up by its own height; showing returns it
            // to 0. Each move takes 0.2 s.
            _ButtonPanel.DOAnchorPos(new Vector2(0, _ButtonPanel.sizeDelta.y), 0.2f);

            foreach (GameObject b in _ToggleButtonArrows)
            {
                b.transform.rotation = Quaternion.Euler(0, 0, upRotation);
            }
        }
        else
        {
            _ButtonPanel.DOAnchorPos(new Vector2(0, 0), 0.2f);

            foreach (GameObject b in _ToggleButtonArrows)
            {
                b.transform.rotation = Quaternion.Euler(0, 0, downRotation);
            }
        }
        // Flipped after the tween starts, so the flag describes the state just requested.
        _ButtonPanelIsShown = !_ButtonPanelIsShown;
    }

    public void HideButtonPanel()
    {
        // Toggles only when the panel is shown, so calling this on a hidden panel does nothing.
        if (_ButtonPanelIsShown)
        {
            ToggleButtonPanel();
        }
    }
}
