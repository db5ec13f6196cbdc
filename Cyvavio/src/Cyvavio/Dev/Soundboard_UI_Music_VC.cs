/*
 * Drives a soundboard screen with two enum lists: generic UI audio events, where a press posts
 * that event, and music states, where a press sets that state. Each list must use
 * Soundboard_Enum_DataSource and Soundboard_Enum_CellBinding components, or the as-casts give null
 * and Start throws.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using GameEvent = Cyvavio.AudioMetaData.GameEvent;
using GameState = Cyvavio.AudioMetaData.GameState;

namespace Cyvavio.Dev
{
  public class Soundboard_UI_Music_VC : ViewController
  {
    [SerializeField]
    private ListView _UIEventList;

    [SerializeField]
    private ListView _MusicStateList;

    private void Start()
    {
      if (_UIEventList != null)
      {
        (_UIEventList.DataSource as Soundboard_Enum_DataSource).EnumType = typeof(GameEvent.GenericEvent);
        (_UIEventList.CellBinding as Soundboard_Enum_CellBinding).DidPressCellAction = (enumEvent, idxPath) =>
        {
          // The row is highlighted before posting, so the list shows what was last played.
          _UIEventList.SelectItemAtIndexPath(idxPath);
          Audio.GameAudioClient.PostUIEvent((GameEvent.GenericEvent)enumEvent);
        };
      }
      if (!(_MusicStateList != null))
        return;
      (_MusicStateList.DataSource as Soundboard_Enum_DataSource).EnumType = typeof(GameState.Musicstate);
      (_MusicStateList.CellBinding as Soundboard_Enum_CellBinding).DidPressCellAction = (enumEvent, idxPath) =>
      {
        GameState.Musicstate aMusicstate = (GameState.Musicstate)enumEvent;
        // The zero value of the music state enum is never sent as is; it is replaced with Silent
        // before the state is set.
        if ((uint)aMusicstate == 0U)
          aMusicstate = GameState.Musicstate.Silent;
        _MusicStateList.SelectItemAtIndexPath(idxPath);
        Audio.GameAudioClient.SetMusicState(aMusicstate, false, 0U);
      };
    }
  }
}
