/*
 * Holds inspector-set references for the gamepad foreground layer: a player image and container, a
 * damage flash, a scoreboard list with its data source, and three sub-views. It has no logic of
 * its own.
 */
using UnityEngine;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;

public class GamepadForegroundView : View
{
    public OverdriveImage PlayerDelocImage;
    public GameObject PlayerDelocContainer;
    public CanvasGroup DamageFlash;

    public Cyvavio.Core.UI.ListView ScoreboardListView;
    public ScoreboardPlayerDataSource ScoreboardDataSource;
    public sb_Gamepad_Disabled_View DisabledView;
    public sb_Gamepad_Hacked_View HackedView;
    public sb_Gamepad_Pause_View PauseView;

}
