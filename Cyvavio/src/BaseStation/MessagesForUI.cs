namespace BaseStation
{
    public enum AudioStateFlagsField : byte
    {
        /// <summary>
        /// Bit values without the Flags attribute; AllOn is 1 | 2 = 3.
        /// </summary>
        Zero = 0,
        LowEnergy = 1 << 0,
        CommanderTaunt = 1 << 1,
        AllOn = LowEnergy | CommanderTaunt
    };

	// simply the enum is just shared between unity and vector3 - but let's put it here for clarity
	public enum SteeringDirection : byte
	{
		/// <summary>
		/// Unlike SteeringDecision, Left is 0 and Stop is 2 here.
		/// </summary>
		Left,
		Right,
		Stop
	}
}
