namespace Cyvavio.AudioMetaData.GameEvent
{

  #region ENUMS: EventGroupType
  // 1:1 representation of wwise audio groups
  public enum EventGroupType : uint {
    /// <summary>
    /// Values are not in declaration order, and App holds zero, so an uninitialized group reads as
    /// App.
    /// </summary>
    GenericEvent = 2, //generic_event
    Vo = 10, //VO

    // BEGIN - Wwise auto generated types
    App = 0, // App
    Dev = 1, // Dev
    Mus = 3, // Mus
    Scene = 4, // Scene
    Sfx = 5, // Sfx
    Sfx_Item = 6, // Sfx_Item
    Sfx_Ui = 7, // Sfx_Ui
    Sfx_Vehicle = 8, // Sfx_Vehicle
    Vehicle = 9, // Vehicle
    // END - Wwise auto generated types
  }
  #endregion

  #region ENUM: App
  // EventName_Ids/MixingGroup Ids
  [System.Flags]
  public enum App : uint
  {
    /// <summary>
    /// Zero stands for no event, since these identifiers are all nonzero.
    /// </summary>
    Invalid = 0,

    Overdrive_Stop_All = 1306857167, // Stop all overdrive engine sounds
  }
  #endregion

  #region ENUM: Dev
  // EventName_Ids/MixingGroup Ids
  [System.Flags]
  public enum Dev : uint
  {
    Invalid = 0,

    /// <summary>
    /// Marked as flags, yet these identifiers are large arbitrary numbers, so combining them with
    /// OR gives no meaningful event.
    /// </summary>
    Ft_Start_State = 3477793497, // Ft_Start_State

    Rev_Engine_Test = 564406403,
    Rev_Engine_Test_Stop = 2825171736,
    Vo_Pa_Gameend_Results_Racelose = 788776641,
    Vo_Pa_Gameend_Results_Racewin = 2114856892,
  }
  #endregion
}
