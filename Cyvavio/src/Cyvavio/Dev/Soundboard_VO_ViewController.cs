/*
 * Runs a voice-over soundboard screen made of a list of one emotion enum's values, a play/stop
 * button and an embedded game-sync selection view. Pressing a row highlights it and remembers the
 * value. Pressing the button then hands that value to PlayVOAction or calls StopVOAction,
 * depending on the button state. The host supplies those actions, the enum type and any switch to
 * the Stop state through the public members.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;

namespace Cyvavio.Dev
{
  public class Soundboard_VO_ViewController : ViewController
  {
    [SerializeField]
    private ListView _VoList;

    [SerializeField]
    private Soundboard_GameSyncSelection_ViewController _GameSyncVC;

    [SerializeField]
    private Button _PlayStopButton;

    private System.Type _VoEmotionEnumType;

    /// <summary>
    /// Starts at Inactive, the enum's default, so the button does nothing until a row press moves
    /// it to Play.
    /// </summary>
    private Soundboard_VO_ViewController.PlayButtonState _CurrentButtonState;

    private object _SelectedEnumEvent;

    public Action<object> PlayVOAction;

    public Action StopVOAction;

    public Soundboard_GameSyncSelection_ViewController GameSyncVCInstance { get; private set; }

    /// <summary>
    /// Can be set before or after Start; the setter applies it at once when the list exists, and
    /// Start applies it again.
    /// </summary>
    public System.Type VoEmotionEnumType
    {
      get
      {
        return this._VoEmotionEnumType;
      }
      set
      {
        this._VoEmotionEnumType = value;
        this._SetEnumType();
      }
    }

    public void SetPlayStopButtonState(Soundboard_VO_ViewController.PlayButtonState state)
    {
      this._CurrentButtonState = state;
      Color color = Color.white;
      string text = "NONE";
      // Inactive matches neither case and keeps white with the text NONE.
      switch (state)
      {
        case Soundboard_VO_ViewController.PlayButtonState.Play:
          color = Color.green;
          text = "PLAY";
          break;
        case Soundboard_VO_ViewController.PlayButtonState.Stop:
          color = Color.red;
          text = "STOP";
          break;
      }
      this._PlayStopButton.image.color = color;
      // Writes to the first Text found under the button, so the label must be the button's first
      // Text child.
      this._PlayStopButton.GetComponentInChildren<Text>().text = text;
    }

    private void _SetEnumType()
    {
      // Returns without effect while the list, its data source or the type is missing; a later
      // call from Start or the setter applies it.
      if (!(this._VoList != null) || !(this._VoList.DataSource != null) || this._VoEmotionEnumType == null)
        return;
      (this._VoList.DataSource as Soundboard_Enum_DataSource).EnumType = this._VoEmotionEnumType;
    }

    private void Start()
    {
      if (this._GameSyncVC != null)
      {
        this.GameSyncVCInstance = UnityEngine.Object.Instantiate<Soundboard_GameSyncSelection_ViewController>(this._GameSyncVC);
        this.View.AddSubview(this.GameSyncVCInstance.View);
        RectTransform component = this.GameSyncVCInstance.gameObject.GetComponent<RectTransform>();
        // Anchors the instantiated view to the right 40 percent of the parent's width and the
        // lower 80 percent of its height.
        component.anchorMin = new Vector2(0.6f, 0.0f);
        component.anchorMax = new Vector2(1f, 0.8f);
      }
      if (this._VoList != null)
      {
        (this._VoList.CellBinding as Soundboard_Enum_CellBinding).DidPressCellAction = (enumEvent, idxPath) =>
        {
          this._VoList.SelectItemAtIndexPath(idxPath);
          this._SelectedEnumEvent = enumEvent;
          // A press while in Stop keeps the Stop state, so the button still stops; the new
          // selection is stored anyway and is used on a later Play press.
          if (enumEvent == null || this._CurrentButtonState == Soundboard_VO_ViewController.PlayButtonState.Stop)
            return;
          this.SetPlayStopButtonState(Soundboard_VO_ViewController.PlayButtonState.Play);
        };
      }
      this._SetEnumType();
      if (!(this._PlayStopButton != null))
        return;
      this._PlayStopButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.DidPressPlayStopButton));
      this.SetPlayStopButtonState(this._CurrentButtonState);
    }

    private void DidPressPlayStopButton()
    {
      // In Inactive a press does nothing; in Play it also does nothing until both an action and a
      // selection exist.
      switch (this._CurrentButtonState)
      {
        case Soundboard_VO_ViewController.PlayButtonState.Play:
          if (this.PlayVOAction == null || this._SelectedEnumEvent == null)
            break;
          this.PlayVOAction(this._SelectedEnumEvent);
          break;
        case Soundboard_VO_ViewController.PlayButtonState.Stop:
          if (this.StopVOAction == null)
            break;
          this.StopVOAction();
          break;
      }
    }

    public enum PlayButtonState
    {
      Inactive,
      Play,
      Stop,
    }
  }
}
