namespace BaseStation
{
	//----------------------------------------------------------------------------
	public enum InputControllerMessageType : byte
	{
		// special
		Zero = 0,

		// BaseStation Event
		ChangeSpeed,
		StartChangeLane,
		StopChangeLane,
		StartItem,
		StopItem,
		SwitchItem,

		// simulate crashing from a controller
		ForceCrash,

		// attempt to restart driving from a controller
		RestartDriving,

		CutsceneEventFinished,

		ForceMinMaxSpeed, //cheat

		RageModeActivated,

        /// <summary>
        /// BayButtonDown and BayButtonUp are last, at 12 and 13, after Zero at 0.
        /// </summary>
        BayButtonDown,
        BayButtonUp,
	}

	public enum TutorialOverlayState : byte
    {
        TutorialOverlayStateNone,
        TutorialOverlayStateThrottleUp,
        TutorialOverlayStateThrottleDown,
        TutorialOverlayStateTiltLeft,
        TutorialOverlayStateTiltRight,
        /// <summary>
        /// LastValue is 5; a state added before it moves it to 6.
        /// </summary>
        TutorialOverlayStateLastValue,
    };
}
